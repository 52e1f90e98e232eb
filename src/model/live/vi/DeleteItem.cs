/*
 * Carries the uniqueId of a channel to delete, which LiveDownloadNet.DeleteItem requires to be
 * non-empty.
 */
namespace LiveDownloadYoutube.model.live.vi
{
    public class DeleteItem
    {
        public DeleteItem(string uniqueId)
        {
            this.uniqueId = uniqueId;
        }
        public string uniqueId { get; set; }
    }
}
