/*
 * Routes XML elements by name to registered read and write callbacks for a target object of type
 * U. Each derived type T gets one lazily created shared instance through Instance. OnRead handles
 * one element at the reader's current position. OnWrite emits one element for each handler that
 * has a write callback, in dictionary enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Geo.Common
{
    public abstract class XmlElementDispatcher<T, U>
        where T : XmlElementDispatcher<T, U>, new()
    {
        /// <summary>
        /// Static fields are separate per closed generic type, so each T keeps its own instance.
        /// </summary>
        private static XmlElementDispatcher<T, U> elementDispatcher;

        public static XmlElementDispatcher<T, U> Instance =>
            XmlElementDispatcher<T, U>.elementDispatcher ?? (elementDispatcher = new T());

        private Dictionary<string, XmlElementHandler> events = new Dictionary<string, XmlElementHandler>();

        public XmlElementDispatcher()
        {
        }

        public void Add(string name, Action<XmlReader, U> onRead, Action<XmlWriter, U> onWrite)
        {
            // Dictionary.Add throws ArgumentException if the name is already registered.
            events.Add(name, new XmlElementHandler(onRead, onWrite));
        }

        public void OnRead(XmlReader reader, U obj)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                // Empty elements are consumed and skipped, even when a handler is registered for
                // them.
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                }
                else if (events.ContainsKey(reader.Name))
                {
                    // The name is captured before ReadStartElement moves the reader. The callback
                    // must leave the reader on the end tag so ReadEndElement succeeds.
                    // Unregistered elements and non-element nodes are not advanced, so the caller
                    // must move past them.
                    string name = reader.Name;
                    reader.ReadStartElement(reader.Name);
                    events[name].OnRead(reader, obj);
                    reader.ReadEndElement();
                }
            }
        }

        public void OnWrite(XmlWriter writer, U obj)
        {
            foreach (KeyValuePair<string, XmlElementHandler> kvp in events)
            {
                // Handlers registered with a null write callback write nothing, not even an empty
                // element.
                if (kvp.Value != null && kvp.Value.OnWriterEvent != null)
                {
                    writer.WriteStartElement(kvp.Key);
                    kvp.Value.OnWrite(writer, obj);
                    writer.WriteEndElement();
                }
            }
        }

        private class XmlElementHandler
        {
            Action<XmlReader, U> readEvent;
            Action<XmlWriter, U> writeEvent;
            public Action<XmlReader, U> OnReadEvent { get => readEvent; private set => readEvent = value; }
            public Action<XmlWriter, U> OnWriterEvent { get => writeEvent; private set => writeEvent = value; }

            public XmlElementHandler(Action<XmlReader, U> onRead, Action<XmlWriter, U> onWrite)
            {
                OnReadEvent = onRead;
                OnWriterEvent = onWrite;
            }

            public void OnRead(XmlReader reader, U obj)
            {
                OnReadEvent(reader, obj);
            }

            public void OnWrite(XmlWriter writer, U obj)
            {
                OnWriterEvent(writer, obj);
            }
        }
    }
}
