using System.Net;

namespace SyreRen
{
    /// <summary>
    /// Defines the <see cref="ExceptionDetails" />
    /// </summary>
    public class ExceptionDetails
    {
        /// <summary>
        /// Gets the NotStartedOrInterruptedDownloads property value.
        /// </summary>
        public int NotStartedOrInterruptedDownloads { get; private set; }

        /// <summary>
        /// Gets the ErrorMessage property value.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets the ErrorStatusCode property value.
        /// </summary>
        public HttpStatusCode ErrorStatusCode { get; private set; }
                
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionDetails"/> class.
        /// </summary>
        /// <param name="notStartedOrInterruptedDownloads">The notStartedOrInterruptedDownloaads<see cref="int"/></param>
        /// <param name="errorMessage">The errorMessage<see cref="string"/></param>
        /// <param name="errorStatusCode">The errorStatusCode<see cref="HttpStatusCode"/></param>
        public ExceptionDetails(int notStartedOrInterruptedDownloads, string errorMessage, HttpStatusCode errorStatusCode)
        {
            // The setters are private and no other member writes them, so all three values stay
            // fixed after construction. The count has no range check, so zero or negative values
            // are kept.
            NotStartedOrInterruptedDownloads = notStartedOrInterruptedDownloads;
            // Null is not rejected, so readers of ErrorMessage must allow for it.
            ErrorMessage = errorMessage;
            ErrorStatusCode = errorStatusCode;
        }
    }
}
