/*
 * Request record whose constructor stores the command and stamps RequestTime with local
 * DateTime.Now, so the stamp reflects when the object was built.
 */
using System;

namespace Galvivel.Windows.Models.Common
{
    public class WebSocketRequestModel
    {
        public WebSocketRequestModel(string command)
        {
            this.Command = command;
            this.RequestTime = DateTime.Now;
        }

        public string Command { get; set; }
        public DateTime RequestTime { get; set; }
    }
}
