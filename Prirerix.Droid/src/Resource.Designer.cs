#pragma warning disable 1591

namespace Prirerix.Droid {
    public partial class Resource {

        public partial class Style {
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }

        public partial class Xml {
            
            static Xml() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
            
            public const int xamarin_essentials_fileprovider_file_paths = 2131230720;
        }
    }
}
#pragma warning restore 1591
