// What a run collects: the detail links it queues, the leads read from them and its log lines.
namespace Obsalin
{
    public class LeadTarget
    {
        public string Id { get; set; }
        public string Url { get; set; }
    }

    public class Lead
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Price { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }

    public class Log
    {
        public string Text { get; set; }
    }
}
