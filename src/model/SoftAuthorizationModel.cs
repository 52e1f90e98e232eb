/*
 * Holds the state of a secret-entry view. Each public property passes its private backing field by
 * ref to SetProperty in ViewModelBase, which handles the update.
 */
#pragma warning disable CS1591


namespace LiveDownloadYoutube.model
{
    public class SoftAuthorizationModel : ViewModelBase
    {
        private bool _show = false;
        /// <summary>
        /// The strings start empty rather than null, so code that reads them before any input gets
        /// a usable value.
        /// </summary>
        private string _secretType = "";
        private string _secret = "";
        private string _message = "";
        private bool _loading = false;
        private bool _verify = false;
        public bool show { get => _show; set => SetProperty(ref _show, value); }
        public string secretType { get => _secretType; set => SetProperty(ref _secretType, value); }
        public string secret { get => _secret; set => SetProperty(ref _secret, value); }
        public string message { get => _message; set => SetProperty(ref _message, value); }
        public bool loading { get => _loading; set => SetProperty(ref _loading, value); }
        public bool verify { get => _verify; set => SetProperty(ref _verify, value); }
    }
}
