// Stand-in for the robot controller API: the event log (categories of messages, new message event).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Xml;

namespace DRAVEVIO.Robotics.Controllers.EventLogDomain
{
    public enum EventLogEntryType { Information, Warning, Error }

    /// <summary>The data of a logged message; its arguments are kept in _arguments.</summary>
    internal sealed class EventLogMessageData
    {
        private readonly object[] _arguments;

        public EventLogMessageData(int categoryId, int number, EventLogEntryType type, DateTime timeStamp,
            string title, string body, object[] arguments)
        {
            CategoryId = categoryId;
            Number = number;
            Type = type;
            TimeStamp = timeStamp;
            Title = title;
            Body = body;
            _arguments = arguments;
        }

        public int CategoryId { get; }
        public int Number { get; }
        public EventLogEntryType Type { get; }
        public DateTime TimeStamp { get; }
        public string Title { get; }
        public string Body { get; }
        public int SequenceNumber { get; set; }
    }

    public class EventLogMessage : IDisposable
    {
        private readonly EventLogMessageData _dclMessage;

        internal EventLogMessage(EventLogMessageData data)
        {
            _dclMessage = data;
        }

        public int CategoryId { get { return _dclMessage.CategoryId; } }
        public int Number { get { return _dclMessage.Number; } }
        public EventLogEntryType Type { get { return _dclMessage.Type; } }
        public DateTime TimeStamp { get { return _dclMessage.TimeStamp; } }
        public string Title { get { return _dclMessage.Title; } }

        /// <summary>XML text with Description, Consequences, Causes and Actions elements.</summary>
        public string Body { get { return _dclMessage.Body; } }

        public int SequenceNumber { get { return _dclMessage.SequenceNumber; } }

        public void Dispose()
        {
        }
    }

    /// <summary>Messages of a category, oldest first.</summary>
    public class EventLogMessageCollection : ReadOnlyCollection<EventLogMessage>
    {
        internal EventLogMessageCollection(IList<EventLogMessage> messages) : base(messages) { }
    }

    public class EventLogCategory : IDisposable
    {
        private readonly List<EventLogMessageData> _messages;

        internal EventLogCategory(int id, string name, List<EventLogMessageData> messages)
        {
            Id = id;
            Name = name;
            _messages = messages;
        }

        public int Id { get; }
        public string Name { get; }

        public EventLogMessageCollection Messages
        {
            get
            {
                lock (_messages)
                {
                    return new EventLogMessageCollection(_messages.ConvertAll(m => new EventLogMessage(m)));
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class MessageWrittenEventArgs : EventArgs
    {
        internal MessageWrittenEventArgs(EventLogMessage message) { Message = message; }
        public EventLogMessage Message { get; }
    }

    public delegate void MessageWrittenEventHandler(object sender, MessageWrittenEventArgs e);

    public class EventLog
    {
        private readonly SortedDictionary<int, KeyValuePair<string, List<EventLogMessageData>>> _categories =
            new SortedDictionary<int, KeyValuePair<string, List<EventLogMessageData>>>();
        private int _sequence;

        internal EventLog()
        {
        }

        public event MessageWrittenEventHandler MessageWritten;

        public EventLogCategory GetCategory(int categoryId)
        {
            KeyValuePair<string, List<EventLogMessageData>> category;
            if (!_categories.TryGetValue(categoryId, out category))
            {
                throw RobotSystem.Error("No event log category " + categoryId);
            }
            return new EventLogCategory(categoryId, category.Key, category.Value);
        }

        public EventLogCategory[] GetCategories()
        {
            List<EventLogCategory> list = new List<EventLogCategory>();
            foreach (int id in _categories.Keys)
            {
                list.Add(GetCategory(id));
            }
            return list.ToArray();
        }

        /// <summary>
        /// Test hook: logs a message now and raises MessageWritten. The body is XML text with
        /// Description, Consequences, Causes and Actions elements; the arguments are what
        /// the message reports (e.g. unit id, mechanical unit, zone).
        /// </summary>
        public EventLogMessage WriteMessage(int categoryId, int number, EventLogEntryType type, string title, string body,
            params object[] arguments)
        {
            // This stub stamps the message with the local clock at the call, whereas real event
            // log messages carry the controller's own time stamp.
            EventLogMessageData data = new EventLogMessageData(categoryId, number, type, DateTime.Now, title, body, arguments);
            Store(data);
            EventLogMessage message = new EventLogMessage(data);
            MessageWritten?.Invoke(this, new MessageWrittenEventArgs(message));
            return message;
        }

        private void Store(EventLogMessageData data)
        {
            KeyValuePair<string, List<EventLogMessageData>> category;
            if (!_categories.TryGetValue(data.CategoryId, out category))
            {
                throw RobotSystem.Error("No event log category " + data.CategoryId);
            }
            lock (category.Value)
            {
                data.SequenceNumber = ++_sequence;
                category.Value.Add(data);
                category.Value.Sort((a, b) => a.TimeStamp.CompareTo(b.TimeStamp));
            }
        }

        /// <summary>
        /// Adds a category of the system file. Its messages give number, type, title, minutesAgo
        /// (the time stamp, before loadTime), Arg elements (type int, float or string) and a Body.
        /// </summary>
        internal void AddCategory(XmlElement e, DateTime loadTime)
        {
            int id = int.Parse(e.GetAttribute("id"), CultureInfo.InvariantCulture);
            if (!_categories.ContainsKey(id))
            {
                _categories.Add(id, new KeyValuePair<string, List<EventLogMessageData>>(e.GetAttribute("name"), new List<EventLogMessageData>()));
            }
            foreach (XmlElement m in e.SelectNodes("Message"))
            {
                List<object> args = new List<object>();
                foreach (XmlElement a in m.SelectNodes("Arg"))
                {
                    switch (a.GetAttribute("type"))
                    {
                        case "int": args.Add(int.Parse(a.InnerText, CultureInfo.InvariantCulture)); break;
                        case "float": args.Add(float.Parse(a.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture)); break;
                        default: args.Add(a.InnerText); break;
                    }
                }
                XmlElement body = m["Body"];
                Store(new EventLogMessageData(id,
                    int.Parse(m.GetAttribute("number"), CultureInfo.InvariantCulture),
                    (EventLogEntryType)Enum.Parse(typeof(EventLogEntryType), m.GetAttribute("type")),
                    loadTime.AddMinutes(-double.Parse(m.GetAttribute("minutesAgo"), CultureInfo.InvariantCulture)),
                    m.GetAttribute("title"),
                    body == null ? string.Empty : body.OuterXml,
                    args.ToArray()));
            }
        }
    }
}
