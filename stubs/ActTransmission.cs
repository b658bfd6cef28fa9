// Stand-in for ActTransmission, the maker's log-server client: the server is not reached; each post is printed.
using System;
using System.Collections;
using System.Linq;

namespace ActTransmission
{
    public class PostData
    {
        public readonly string key;
        public readonly int value;
        public PostData(string key, int value) { this.key = key; this.value = value; }
    }

    public static class DataTransmission
    {
        public static IEnumerator LogToServer(bool wait, PostData[] data)
        {
            Console.WriteLine("[log server] not reached; post " + string.Join("&", data.Select(d => d.key + "=" + d.value)));
            yield break;
        }
    }
}
