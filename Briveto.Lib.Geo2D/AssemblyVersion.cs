using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows;

namespace Briveto.Lib.Geo2D {
	#region	// 程序版本信息 //
	public class AssemblyVersion {
		// 取当前执行代码所在的 程序集
		//  - .net framework    v4.x
		public static Assembly GetAssembly() {
			// Returns this library's assembly even when called from another assembly.
			return Assembly.GetExecutingAssembly();
		}
		// 程序集版本 (.net framework    v2.0 v3.0 v3.5 v4.x   都可用)
		public static List<string> GetAssembly2() {
			List<string> listDescribe = new List<string>();
			// Reads the Win32 version resource of the file on disk, not assembly attributes; an
			// empty Location makes this throw.
			FileVersionInfo vsinfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			listDescribe.Add(vsinfo.FileDescription);       //文件描述   
			listDescribe.Add(vsinfo.Comments);              //备注   
			listDescribe.Add(vsinfo.CompanyName);           //公司名称   
			listDescribe.Add(vsinfo.ProductName);           //产品名称   
			listDescribe.Add(vsinfo.LegalCopyright);        //版权   
			listDescribe.Add(vsinfo.LegalTrademarks);       //商标   
			listDescribe.Add(vsinfo.FileVersion);           //文件版本   
			listDescribe.Add(vsinfo.ProductVersion);        //产品版本  
			return listDescribe;
		}
	}
	#endregion
}
