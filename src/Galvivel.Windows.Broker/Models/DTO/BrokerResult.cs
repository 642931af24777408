/*
 * Result envelopes for broker calls: a plain one, and a generic one that also carries a payload in
 * InnerData.
 */
namespace Galvivel.Windows.Broker.Models.DTO
{
    public class BrokerResult
    {
        /// <summary>
        /// Defaults to true, so a result reports failure only when code sets it to false.
        /// </summary>
        public bool Success { get; set; } = true;
        public string ErrorCode { get; set; }
        public string Message { get; set; }
    }

    public class BrokerResult<T>
    {
        public bool Success { get; set; } = true;
        public string ErrorCode { get; set; }
        public string Message { get; set; }

        public T InnerData { get; set; }
    }
}
