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
