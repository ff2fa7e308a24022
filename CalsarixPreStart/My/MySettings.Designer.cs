using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;

namespace CalsarixPreStart.My
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal sealed partial class MySettings : ApplicationSettingsBase
    {
        private static MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

        public static MySettings Default
        {
            [DebuggerNonUserCode()]
            get
            {
                return defaultInstance;
            }
        }
    }
}
