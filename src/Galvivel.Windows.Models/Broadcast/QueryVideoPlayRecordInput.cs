/*
 * Queries play records by play time, app client and product; it does not derive from
 * BaseInputModel.
 */
using System;

namespace Galvivel.Windows.Models.Broadcast
{
    public class QueryVideoPlayRecordInput
    {
        public System.DateTime playTime { get; set; }

        public string appClientId { get; set; }
        public string productId { get; set; }
    }
}
