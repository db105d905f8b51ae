/*
 * Wraps a JSON response whose payload sits under one data property.
 */
using Newtonsoft.Json;

namespace Obsalin
{
    public class OlxUser
    {
        public OlxUserData data { get; set; }
    }
}

namespace Obsalin
{
    public class OlxUserData
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
