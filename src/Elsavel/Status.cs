/*
 * Collects leveled messages in a list and reports failure when any message has Level.Error. Both
 * Add overloads return the same instance so that calls can be chained. The collected messages
 * render either as an HTML list or as one pipe-separated line.
 */
using System.Linq;
using System.Collections.Generic;

namespace Elsavel
{
    public class Status
    {
        public Status() { this.Messages = new List<Message>(); }
        public List<Message> Messages { get; set; }
        public Status Add( string text, Level level ) 
        {
            this.Messages.Add( new Message( text, level ) );
            return this;
        }
        /// <summary>
        /// Appends the other status's Message objects in their order, sharing the same instances;
        /// the other status keeps its list.
        /// </summary>
        public Status Add( Status status )
        {
            foreach ( Message message in status.Messages )
                this.Messages.Add( message );
            return this;
        }
        /// <summary>
        /// A status with no messages, or with no error-level messages, counts as succeeded.
        /// </summary>
        public bool Failed { get { return this.Messages.Any( m => m.Level == Level.Error ); } }
        public bool Succeeded { get { return !this.Failed; } }
        public string ToHtml()
        {
            // An empty status renders as an empty string, not as an empty list element.
            if ( this.Messages.Count == 0 ) return "";
            string html = "<ul class='messages'>";
            foreach ( Message message in this.Messages )
                html += "<li>" + message.Level + ": " + message.Text + "</li>";
            html += "</ul>";
            return html;
        }
        public override string ToString()
        {
            string message_string = "";
            foreach ( Message message in this.Messages )
                message_string += message.Level + ": " + message.Text + " | ";
            return message_string;
        }
    }
    public class Message
    {
        public Message( string text, Level level ) { this.Level = level;  this.Text = text; }
        public Level Level { get; set; }
        public string Text { get; set; }
    }
}
