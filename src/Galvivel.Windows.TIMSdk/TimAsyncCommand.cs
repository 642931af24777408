/*
 * Plain data holder for a command record with Id, Command, Sn and FromJsId properties.
 */
namespace Galvivel.Windows.TIMSdk
{
    public class TimAsyncCommand
    {
        /// <summary>
        /// The module argument defaults to 0 and only sets FromJsId; the other properties start
        /// unset.
        /// </summary>
        public TimAsyncCommand(long module = 0)
        {
            this.FromJsId = module;
        }
        public int Id { get; set; }
        public string Command { get; set; }
        public string Sn { get; set; }
        public long FromJsId { get; set; }
    }
}
