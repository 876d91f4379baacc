/*
 * Wraps Windows service control, registry reads, process lookups and logging in static helpers for
 * the service manager. Service start and stop poll the controller once a second for up to ten
 * checks. Process helpers cut a path down to a bare process name before searching. Commands reach
 * the executor process as UTF-8 text over a local TCP connection; if that process is not found,
 * DoExecute.exe is launched from the registry path first and the executor's appearance is awaited.
 */
namespace RENSATO.SSM.ServiceManager
{
    using RENSATO.SSM.Libraries.DataStructure;

    using Microsoft.Win32;

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Static helpers for the service manager: Windows service control, registry reads, process
    /// lookups, daily logging, and relaying commands over TCP to the local executor process.
    /// It is 019's ServiceClass.SystemControl with these members added: the names and helpers
    /// only 019 has (GetInstalledServices, MEDIA_GATEWAY, ...) are reached through this one name;
    /// the members both have are this file's for the ServiceManager's own calls.
    /// </summary>
    internal class SystemControl : ServiceClass.SystemControl
    {
        // 서비스명 보관용
        public static string m_strInstalled = "";
        public static string m_strUnInstalled = "";
        public static string m_strStartPending = "";
        public static string m_strStoppending = "";
        public static string m_strRunning = "";
        public static string m_strStopped = "";
        public static string m_strContinuepending = "";
        public static string m_strPausepending = "";
        public static string m_strPaused = "";


        /********** Window Class ***********/

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern void BringWindowToTop(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern void SetForegroundWindow(IntPtr hWnd);
        [DllImport("shell32.dll")]
        public static extern long ShellExecute(int hWnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory,long nShowCmd);

        /*
         *	Function: KillWin32Process
         *	Description: 지정한 처리(프로세스)을(를) 강제로 종료한다.
         *	Parameters: strPathName = 처리 이름.
         *	Returns: true - 성공. false - 실패.
         *
         *	Revision:
         2013.2.18 -> 확장자 제거
         */
        public static bool KillWin32Process(string strPathName)
        {
            // PathName만 따로 분류해내어 처리 이름을 얻어낸다.
            try
            {
                // Keeps what follows the last backslash, so "C:\\Bin\\SSM_Executor.exe" becomes
                // "SSM_Executor.exe"; with no backslash LastIndexOf gives -1 and the whole string
                // is kept.
                string strPath = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                // Drops the text from the last dot on, giving "SSM_Executor" as GetProcessesByName
                // expects; a name with no dot makes Substring get length -1 and throw, which the
                // catch turns into false.
                Process[] processList = Process.GetProcessesByName(strPath.Substring(0, strPath.LastIndexOf(".")));

                int nTimeOutCount = 0;

                foreach (Process p in processList)
                {
                    // Each process gets its own budget of ten Kill calls 100 ms apart, about one
                    // second; when it runs out the process is left running, the loop moves on, and
                    // the method still returns true.
                    nTimeOutCount = 0;
                    while (!p.HasExited)
                    {
                        if (nTimeOutCount == 10)
                        {
                            break;
                        }
                        p.Kill();
                        Thread.Sleep(100);
                        nTimeOutCount++;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the name of an installed service whose name contains every fragment in se,
        /// case-sensitively; when several match, the last one in GetServices order wins because
        /// matching does not stop. Example: se = {"SSM", "Watch"} against "SSM Watch Services
        /// Manager" counts 1 then 2, equal to se.Count(), so that name is kept.
        /// </summary>
        public static string GetServiceName(string[] se)
        {
            ServiceController[] ServiceControllers;
            Boolean break_flag = false;
            int cnt = 0;
            // 모든 서비스를 받아온다.
            ServiceControllers = ServiceController.GetServices();
            string ret = "ttt";
            string tmp_str = null;
            // 모든 서비스중 순차적으로 검색한다.
            for (int i = 0; i < ServiceControllers.Count(); i++)
            {
                // tmp_str is rebuilt for each service as all fragments joined, so with no match
                // the method returns that text, such as "SSMWatch"; with an empty se or no
                // services it returns null.
                tmp_str = null;
                for (int j = 0; j < se.Count(); j++)
                {
                    tmp_str += se[j];
                    // 각각의 서비스명을 가지고 찾고자 하는 서비스명을 포함하는 것이 있는지 찾는다.
                    if (ServiceControllers[i].ServiceName.ToString().IndexOf(se[j]) >= 0)
                    {
                        cnt++;
                        if (j == se.Count() - 1 && cnt == se.Count())
                        {
                            break_flag = true;
                            ret = ServiceControllers[i].ServiceName;
                            cnt = 0;
                        }
                    }
                }

                // Resets the match count so one service's hits never carry into the next.
                cnt = 0;
            }

            // 찾고자 하는 서비스명을 포함하는 서비스명을 얻었다.
            if (break_flag)
            {
                return ret;
            }
            else
            {
                return tmp_str;
            }

        }

        public static bool IsConsoleExist()
        {
            string path = "";

            // Only the executable's presence in the registered folder is checked; an unreadable
            // registry value gives false.
            if (CommUtil.GetRegValue("Console\\Path", ref path))
            {
                path += "\\ConsoleStudio.exe";

                return File.Exists(path);
            }

            return false;
        }
        public static bool IsConfigManExist()
        {
            string path = "";

            if (CommUtil.GetRegValue("ConfigurationManager\\Path", ref path))
            {
                path += "\\ConfigurationManager.exe";

                return File.Exists(path);
            }

            return false;
        }
        // 레지스트리에 등록된 서비스에 대한 유효성 검사
        // 조회하고자하는 Service의 Controller생성후
        // 생성된 Controller의 Status에 접근하여 값을 가져옴
        // try-catch를 이용하여 유효성 체크
        public static bool isValidName(string service_name)
        {
            ServiceController Controller = null;
            try
            {
                Controller = new ServiceController(service_name);
                // The constructor does not look the service up; reading Status does, and throws
                // when no service of that name exists, which the catch reports as false.
                Controller.Status.ToString();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (Controller != null)
                {
                    Controller.Dispose();
                }
            }
        }
        // 선택된 Win32 서비스의 상태값 반환
        public static ServiceControllerStatus GetStatusWin32Service(string strServiceName)
        {
            ServiceController ServiceCtrl = null;
            try
            {
                ServiceCtrl = new ServiceController(strServiceName);
                return ServiceCtrl.Status;
            }
            catch (Exception e)
            {
                // Any failure, including a service name that does not exist, is reported as
                // Stopped, so callers cannot tell a missing service from a stopped one.
                return ServiceControllerStatus.Stopped;
            }
            finally
            {
                if (ServiceCtrl != null)
                {
                    ServiceCtrl.Close();
                    ServiceCtrl.Dispose();
                    ServiceCtrl = null;
                }
            }
        }
        // 선택된 Win32 서비스 실행
        public static bool DoAction(string strCmd)
        {
            // SendMessageToServiceExecutor returns 0 when it could not connect or send, 1 on
            // success and 2 on an unexpected failure, so both 1 and 2 count as success here.
            if (SendMessageToServiceExecutor(strCmd.ToString()) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        // 선택된 Win32 서비스 실행
        // 서비스 실행 후 서비스가 실행중 상태가 아니면 return false
        public static bool StartWin32Service(string strServiceName)
        {
            ServiceController ServiceCtrl = new ServiceController(strServiceName);

            int nTimeOutCount = 0;
            try
            {
                // Only Stopped and StopPending lead to Start; every other state, including
                // StartPending and Paused, returns true at once without waiting.
                if (ServiceCtrl.Status.Equals(ServiceControllerStatus.Stopped) || ServiceCtrl.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    ServiceCtrl.Start();
                    // Checks up to ten times, one second apart; Refresh is needed because Status
                    // is a cached value. If Running is seen at check i (0 to 9) the loop breaks
                    // with nTimeOutCount = i, below 10; otherwise it ends at 10 and the method
                    // returns false after about ten seconds.
                    for (; nTimeOutCount < 10; nTimeOutCount++)
                    {
                        if (ServiceCtrl.Status.Equals(ServiceControllerStatus.Running))
                        {
                            break;
                        }
                        Thread.Sleep(1000); // 1초간 정지
                        ServiceCtrl.Refresh();
                    }
                }
                else
                {
                    return true;
                }

            }
            catch (Exception e)
            {
                // An exception from Status or Start, such as a missing service or lacking rights,
                // returns false; the finally still disposes the controller.
                return false;
            }
            finally
            {
                if (ServiceCtrl != null)
                {
                    ServiceCtrl.Close();
                    ServiceCtrl.Dispose();
                    ServiceCtrl = null;
                }
            }

            // nTimeOutCount = 10 일때 (time out)
            if (nTimeOutCount < 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // 선택된 Win32 서비스 정지
        public static bool StopWin32Service(string strServiceName)
        {
            ServiceController ServiceCtrl = new ServiceController(strServiceName);

            int nTimeOutCount = 0;

            try
            {
                // StopPending already counts as stopped, so this returns true without waiting for
                // the stop to finish.
                if (ServiceCtrl.Status.Equals(ServiceControllerStatus.Stopped) || ServiceCtrl.Status.Equals(ServiceControllerStatus.StopPending))
                {
                    return true;
                }
                else
                {
                    ServiceCtrl.Stop();
                    // Same ten checks one second apart as StartWin32Service, here waiting for
                    // Stopped.
                    for (; nTimeOutCount < 10; nTimeOutCount++)
                    {
                        if (ServiceCtrl.Status.Equals(ServiceControllerStatus.Stopped))
                        {
                            break;
                        }
                        Thread.Sleep(1000); // 1초간 정지
                        ServiceCtrl.Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                if (ServiceCtrl != null)
                {
                    ServiceCtrl.Close();
                    ServiceCtrl.Dispose();
                    ServiceCtrl = null;
                }
            }

            // nTimeOutCount = 10 일때 (time out)
            if (nTimeOutCount < 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string GetWatchServiceStartType(string str_Name)
        {
            string strPath = "SYSTEM\\CurrentControlSet\\Services\\SSM Watch Services Manager";

            // Opens the 64-bit view of HKLM so that a 32-bit process reads the real Services key
            // rather than a redirected copy.
            RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            key = key.OpenSubKey(strPath, false);
            string ret_value = null;

            try
            {
                if (key != null)
                {
                    // A missing value makes GetValue return null and ToString throw; the empty
                    // catch swallows it and the method returns null, while a missing key returns
                    // an empty string.
                    ret_value = key.GetValue(str_Name).ToString();
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key.Dispose();
                    key = null;
                }
            }

            return ret_value;
        }

        public static string ConvertSecToMin(string sec)
        {
            UInt32 _sec = Convert.ToUInt32(sec);
            // Integer division truncates: "150" gives "2". Negative, non-numeric or too large
            // input makes Convert.ToUInt32 throw to the caller.
            UInt32 _min = _sec / 60;

            return _min.ToString();
        }
        public static string ConvertMinToSec(string min)
        {
            UInt32 _min = Convert.ToUInt32(min);
            // In the default unchecked context, minutes above 71582788 overflow UInt32 and wrap,
            // since 71582789 × 60 exceeds 4294967295.
            UInt32 _sec = _min * 60;

            return _sec.ToString();
        }
        /// <summary>
        /// Reads the Windows time client's SpecialPollInterval, in seconds, from the 64-bit
        /// registry view, falling back to "3600" (60 minutes).
        /// </summary>
        public static string Get_SpecialPollInterval_Reg()
        {
            string strPath = "SYSTEM\\CurrentControlSet\\Services\\W32Time\\TimeProviders\\NtpClient";

            RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            key = key.OpenSubKey(strPath, false);
            string res_string = null;

            try
            {
                if (key != null)
                {
                    res_string = key.GetValue("SpecialPollInterval").ToString();
                }
                else
                {
                    res_string = "";
                }

                // An absent key gives an empty string here, so "3600" is returned and also pushed
                // to the executor as the sync interval. A present key without that value instead
                // throws in GetValue(...).ToString() and reaches the catch, which returns "3600"
                // without sending anything.
                if (res_string == "")
                {
                    res_string = "3600"; // 초기 설정이 되어있지 않고 default 값이 보여질 때(60분)
                    SystemControl.SendMessageToServiceExecutor("/Change_Sync_Time #3600");
                }
            }
            catch
            {
                res_string = "3600"; // 초기 설정이 되어있지 않고 default 값이 보여질 때(60분)
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                    key.Dispose();
                    key = null;
                }
            }

            return res_string;
        }
        public static string Get_ServiceManager_Reg(string str_val)
        {
            string path = "";

            // Returns the value read under the ServiceManager registry key, or an empty string if
            // CommUtil cannot read it; SendMessageToServiceExecutor uses this for the executor's
            // folder.
            if (CommUtil.GetRegValue("ServiceManager\\" + str_val, ref path) == true)
            {
                return path;
            }
            else
            {
                return "";
            }
        }
        public static bool IsIPAddress(string str)
        {
            IPAddress tmpAddress;

            //1. Check to use String.TryParse() Method
            if (!System.Net.IPAddress.TryParse(str, out tmpAddress))
            {
                return false;
            }

            //2. Split '.' 
            //First it must be a not null and a not empty string.
            if (str.IndexOf('.') == str.Length)
            {
                return false;
            }
            string[] sArray = null;

            try
            {
                sArray = str.Split('.');
            }
            catch
            {
                return false;
            }
            //IPv4 is the number of octets three octets '.' comprising a total of four, which reads IP form
            if (sArray.Length != 4)
            {
                return false;
            }
            //Each octet values ​​in IPv4 to 0 ~ 255 
            for (int i = 0; i < sArray.Length; i++)
            {
                int tmp_i = 0;
                if (!int.TryParse(sArray[i], out tmp_i))
                {
                    return false;
                }

                if (tmp_i < 0 || tmp_i > 255)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Reduces the path to a process name the same way as KillWin32Process and returns true as
        /// soon as one matching process is found; no match or a name without a dot returns false.
        /// </summary>
        public static bool FindProcess(string strPathName)
        {
            // PathName만 따로 분류해내어 처리 이름을 얻어낸다.
            try
            {
                string strPath = strPathName.Substring(strPathName.LastIndexOf("\\") + 1);
                Process[] processList = Process.GetProcessesByName(strPath.Substring(0, strPath.LastIndexOf(".")));

                for (int i = 0; i < processList.Length; i++)
                {
                    Process p = processList[i];
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return false;
        }
        /// <summary>
        /// Returns 1 after the command was sent, 0 when no connection could be made or sending
        /// failed, and 2 when an unexpected failure escapes the inner handlers; DoAction maps this
        /// to a bool.
        /// </summary>
        public static int SendMessageToServiceExecutor(string strCmd)
        {
            try
            {
                WriteLog("SendMessageToServiceExecutor : " + strCmd);
                bool process_start = false;
                // The executor counts as running under either its plain name or its .vshost name;
                // when neither is found, DoExecute.exe is launched from the registered
                // ServiceManager path with the command as its argument, and a failed launch is
                // ignored.
                if (FindProcess("SSM_Executor.exe") == false && FindProcess("SSM_Executor.vshost.exe") == false)
                {
                    process_start = true;
                    // If the registry value is unreadable, pro_path is empty and the launch
                    // targets "\\DoExecute.exe".
                    string pro_path = SystemControl.Get_ServiceManager_Reg("Path");
                    string proc_name = null;
                    proc_name = pro_path + "\\DoExecute.exe";
                    try
                    {
                        Process.Start(proc_name, strCmd);
                        Thread.Sleep(200);
                    }
                    catch (Exception e)
                    {
                        // nothing to do.
                    }
                }

                if (process_start)
                {
                    try
                    {
                        // Waits for the executor process to appear: up to ten checks 200 ms apart,
                        // about two seconds, then another 200 ms once it is seen. If it never
                        // appears the method still goes on to try connecting.
                        int retry_count = 10;
                        while (retry_count > 0)
                        {
                            if (FindProcess("SSM_Executor.exe") == false && FindProcess("SSM_Executor.vshost.exe") == false)
                            {
                                retry_count--;
                                Thread.Sleep(200);
                                continue;
                            }
                            else
                            {
                                Thread.Sleep(200);
                                break;
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // nothing to do.
                    }
                }

                IPEndPoint serverEndPoint = null;
                Socket sendSocket = null;

                try
                {
                    // The executor is reached only on the loopback address, TCP port 7997.
                    serverEndPoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 7997);
                    sendSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // One connect attempt when the executor was already running, five attempts 200
                    // ms apart when it was just launched.
                    int iRetryCnt = 1;
                    if (process_start)
                    {
                        iRetryCnt = 5;
                    }

                    for (int i = 0; i < iRetryCnt; i++)
                    {
                        try
                        {
                            sendSocket.Connect(serverEndPoint);
                        }
                        catch (Exception e)
                        {
                            Thread.Sleep(200);
                            continue;
                        }
                        if (sendSocket.Connected)
                        {
                            break;
                        }
                    }

                    // Still not connected after all attempts means the command is dropped: the
                    // socket is closed and 0 is returned.
                    if (!sendSocket.Connected)
                    {
                        if (sendSocket != null)
                        {
                            sendSocket.Close();
                        }
                        sendSocket = null;

                        return 0;
                    }

                    Byte[] bSend;
                    // The command goes out as raw UTF-8 bytes with no length prefix or terminator
                    // and no reply is read; closing the socket is the only end marker.
                    bSend = new UTF8Encoding().GetBytes(strCmd);
                    sendSocket.Send(bSend);

                    sendSocket.Close();
                }
                catch (Exception e)
                {
                    if (sendSocket != null)
                    {
                        sendSocket.Close();
                    }
                    sendSocket = null;
                    return 0;
                }
            }
            catch
            {
                return 2;
            }

            return 1;
        }

        public static void WriteLog(string str)
        {
            FileStream fileStream = null;

            try
            {
                // Logs go into a ServiceLogs folder beside the executable, one file per local day
                // named by yyyyMMdd, each line prefixed with the current time in brackets.
                string logDirPath = Application.StartupPath + "\\ServiceLogs";
                DirectoryInfo di = new DirectoryInfo(logDirPath);
                if (!di.Exists)
                {
                    di.Create();
                }

                fileStream = new FileStream(logDirPath + "\\" + DateTime.Now.ToString("yyyyMMdd") + ".txt", FileMode.Append, FileAccess.Write); //서비스가 잘못 죽는 경우를 대비해 Append로
                StreamWriter sw = new StreamWriter(fileStream);
                sw.WriteLine("[" + System.DateTime.Now + "] " + str);
                sw.Close();
                fileStream.Close();
                sw.Dispose();
                fileStream.Dispose();
            }
            catch
            {
                // Any failure, such as a locked file or missing rights, is swallowed so logging
                // never throws into callers; the entry is simply lost.
                if (fileStream != null)
                    fileStream.Close();
            }
        }

        /// <summary>
        /// Copies sourceFilePath\fileName to targetFilePath\fileName, overwriting any existing
        /// file. A missing source is not an error and returns true without copying; only a failed
        /// copy returns false, after logging through LogUtil rather than WriteLog.
        /// </summary>
        public static bool FileCopy(string fileName, string sourceFilePath, string targetFilePath)
        {
            string sourcePath = sourceFilePath + "\\" + fileName;
            string tempPath = targetFilePath + "\\" + fileName;

            FileInfo fileInfo = new FileInfo(sourcePath);
            if (fileInfo.Exists)
            {
                try
                {
                    fileInfo.CopyTo(tempPath, true);
                }
                catch (Exception ex)
                {
                    LogUtil.WriteLog("FileCopy() Failed. filename=" + fileName + ", source=" + sourceFilePath + ", target=" + targetFilePath);
                    LogUtil.WriteLog(ex.Message);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Runs fileName hidden and blocks until it exits, with no timeout, then logs stdout,
        /// stderr and the exit code through LogUtil; a failure to start throws to the caller.
        /// </summary>
        public static void ExecuteCommand(string fileName, string argument)
        {
            LogUtil.WriteLog("ExecuteCommand:: " + fileName + " " + argument);
            ProcessStartInfo processStartInfo = new ProcessStartInfo(fileName, argument);
            processStartInfo.CreateNoWindow = true;
            processStartInfo.UseShellExecute = false;
            processStartInfo.RedirectStandardError = true;
            processStartInfo.RedirectStandardOutput = true;

            Process process = Process.Start(processStartInfo);
            StringBuilder errorBuilder = new StringBuilder();
            // Stderr is collected through the event while stdout is read to the end on this
            // thread; reading both streams synchronously could block forever if the child fills
            // the unread pipe.
            process.ErrorDataReceived += (sender, e) => { if (e.Data != null) errorBuilder.AppendLine(e.Data); };
            process.BeginErrorReadLine();

            string output = process.StandardOutput.ReadToEnd();
            // Called after stdout reaches end of stream; errorBuilder is read only after this wait
            // so late stderr lines are included.
            process.WaitForExit();

            string error = errorBuilder.ToString();
            int exitCode = process.ExitCode;

            LogUtil.WriteLog("ExecuteCommand:: output:" + (string.IsNullOrEmpty(output) ? "(none)" : output) + ", error:" + (string.IsNullOrEmpty(error) ? "(none)" : error) + ", ExitCode:" + exitCode);

            process.Close();
        }
    }
}
