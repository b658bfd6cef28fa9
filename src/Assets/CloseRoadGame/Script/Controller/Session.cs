/*
 * Stores integers by string key in a static dictionary that lasts only while the process runs.
 */
using System.Collections.Generic;

/// <summary> ゲームを起動している間だけ残す値（PlayerPrefsと違い保存しない） </summary>
public static class Session {

  private static Dictionary<string, int> intValues = new Dictionary<string, int>();

  public static int GetInt(string _key, int _default = 0)
  {
    int _value;
    // A key that was never set gives _default, which is 0 unless passed.
    return intValues.TryGetValue(_key, out _value) ? _value : _default;
  }

  public static void SetInt(string _key, int _value)
  {
    intValues[_key] = _value;
  }
}
