using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace CalsarixPreStart
{
    namespace My
    {
        [HideModuleName()]
        [DebuggerNonUserCode()]
        [StandardModule()]
        internal sealed class MySettingsProperty
        {
            [HelpKeyword("My.Settings")]
            internal static global::CalsarixPreStart.My.MySettings Settings
            {
                get
                {
                    return global::CalsarixPreStart.My.MySettings.Default;
                }
            }
        }
    }
}
