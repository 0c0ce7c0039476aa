/*
 * Lets callers write a nested JSON object inside a using block. Creating a JTokenNestedWriter
 * writes the object start, and disposing it writes the matching end.
 */
using Newtonsoft.Json.Linq;
using System;

namespace King.Gateway.CloudIntegration.Json
{
    public static class JTokenWriterHelpers
    {
        public static JTokenNestedWriter CreateNestedWriter(this JTokenWriter writer) => new JTokenNestedWriter(writer);
    }

    public class JTokenNestedWriter : IDisposable
    {
        private readonly JTokenWriter _writer;

        public JTokenNestedWriter(JTokenWriter writer)
        {
            _writer = writer;
            writer.WriteStartObject();
        }

        public void Dispose()
        {
            // Nested writers must be disposed in reverse order of creation, so that each end
            // matches its own start.
            _writer.WriteEndObject();
        }
    }
}
