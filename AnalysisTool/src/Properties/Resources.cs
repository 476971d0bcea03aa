using System.Drawing;
using System.Resources;

namespace NorleTor.Properties
{
    /// <summary>
    /// The program's image resources (Resources.resx). The art is not in the repository: a key absent
    /// from the .resx gives null, which the buttons accept as no image.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceMan == null)
                {
                    _resourceMan = new ResourceManager("NorleTor.Properties.Resources", typeof(Resources).Assembly);
                }
                return _resourceMan;
            }
        }

        internal static Bitmap ico_check_03 { get { return (Bitmap)ResourceManager.GetObject("ico_check_03"); } }

        internal static Bitmap ico_uncheck_02 { get { return (Bitmap)ResourceManager.GetObject("ico_uncheck_02"); } }

        internal static Bitmap ico_left { get { return (Bitmap)ResourceManager.GetObject("ico_left"); } }

        internal static Bitmap ico_right { get { return (Bitmap)ResourceManager.GetObject("ico_right"); } }

        internal static Bitmap ico_folder01 { get { return (Bitmap)ResourceManager.GetObject("ico_folder01"); } }
    }
}
