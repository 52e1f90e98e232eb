/*
 * Holds one tab's state as five properties, a string header, type and id plus untyped content and
 * data, each kept in a private field and set only through the inherited SetProperty.
 */
using LiveDownloadYoutube.util;

namespace LiveDownloadYoutube.model
{
    public class Tabs : ViewModelBase
    {

        private string _header;
        public string header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }
        private object _content;
        /// <summary>
        /// Typed as object, so readers must cast back to whatever was stored here.
        /// </summary>
        public object MainContent
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }
        private object _data;
        public object data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }
        private string _type;

        public string type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        private string _id;

        public string id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }
    }
}
