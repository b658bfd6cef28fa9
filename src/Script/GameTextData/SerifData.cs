/*
 * Top-level dialogue table: one common set of lines plus separate lists per stage and per
 * character, all read-only.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameTextData
{
    [System.Serializable]
    public class SerifData {

        [SerializeField] SerifText 共通台詞;
        [SerializeField] List<SerifText> ステージ別台詞 = new List<SerifText>();
        [SerializeField] List<SerifText> キャラクター別台詞 = new List<SerifText>();

        public SerifText CommomSerif { get { return 共通台詞; } }
        public List<SerifText> PerStageSerif { get { return ステージ別台詞; } }
        public List<SerifText> CharacterSerif { get { return キャラクター別台詞; } }
    }
}
