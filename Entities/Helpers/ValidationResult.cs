using System;

namespace Entities.Helpers
{
    public class ValidationResult
    {
        /// <summary>
        /// Check result
        /// </summary>
        public bool IsOk { get { return _isOk; } }


        /// <summary>
        /// Messages
        /// </summary>
        public string Messages { get { return _messages; } }

        /// <summary>
        /// Message Decorator
        /// </summary>
        /// <param name="messages"></param>
        public void WithErrors(string messages)
        {
            // Null and empty both throw ArgumentNullException, so every failure carries some text.
            if (string.IsNullOrEmpty(messages)) { throw new ArgumentNullException(nameof(messages)); }
            // A newline goes before each message, so Messages starts with one: adding "A" then "B"
            // gives "\nA\nB".
            _messages += Environment.NewLine + messages;
            // Nothing resets this to true; use a fresh instance for each check.
            _isOk = false;
        }

        /// <summary>
        /// Flag Validation status
        /// </summary>
        private bool _isOk = true;

        /// <summary>
        /// Rules Message
        /// </summary>
        private string _messages = string.Empty;
    }
}
