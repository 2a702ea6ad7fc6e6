/*
 * Opens a file, folder or URL through the shell, shows any launch error in a message box and
 * returns false rather than throwing.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;

namespace TelvoRix
{
public class LocalSystem
{
//打开文件夹、文件
public static bool ProcessStart(string filePathName)
{
try
{
Process.Start(filePathName);
}
//处理异常路由
catch(Exception ex)
{
MessageBox.Show(ex.Message);
return false;
}

 	return true;
}

/// <summary>
/// 浏览器
/// </summary>
public class DefaultBrowser
{
public static bool OpenUrl(string url)
{
if (string.IsNullOrEmpty(url))
{
return false;
}
// Reads the default command registered for the http protocol; "nothing" comes back when that value
// is absent.
string browserPath=(string)Registry.GetValue(
Registry.ClassesRoot+@"\http\shell\open\command","",
"nothing"
);
if (string.IsNullOrEmpty(browserPath))
{
return false;
}

 	browserPath=browserPath.Trim(new char[]{'"'});
 	
 	browserPath=browserPath.ToLower();
 	
 	// The command usually has arguments after the executable, so only the text up to ".exe" is
 	// kept.
 	int pos=browserPath.IndexOf(".exe",StringComparison.InvariantCultureIgnoreCase);//忽略大小写
 	
 	if (pos<0)//返回-1则不存在该字符
 	{
 		return false;
 	}
 	
 	// For example, a value of "c:\b\b.exe" -- "%1" becomes c:\b\b.exe.
 	browserPath=browserPath.Substring(0,pos+".exe".Length);
 	
 	try
 	{
 		Process p=new Process();
 		p.StartInfo.FileName=browserPath;
 		p.StartInfo.Arguments=url;
 		p.StartInfo.UseShellExecute=true;
 		p.Start();
 	}
 	catch(System.Exception ex)
 	{
 		MessageBox.Show(ex.Message);
 		return false;
 	}
 	
 	return true;
}
}
}
}
