/*
 * Wraps a list of channel items in one object whose list starts empty rather than null.
 */
using System.Collections.Generic;

namespace LiveDownloadYoutube.model
{
    public class DataItems
    {
        public List<DataItem> Items { get; set; } = new List<DataItem>();
    }
}
