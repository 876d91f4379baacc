/*
 * Wraps one Windows service, named at construction, behind the base class's control methods.
 * Start, status and the watchdog pass m_strServiceName straight to SystemControl. StopService
 * chooses between an immediate stop and a waiting stop. SetOption sets the show flag and the wait
 * interval that StopService later reads.
 */
using System.Windows.Forms;
using ServiceBase;
using System.ServiceProcess;
using RENSATO.SSM;

namespace ServiceClass.CommonApp
{
	internal class CommonService : BaseServiceClass
	{
		public int m_nWaitTimeInterval = 30000;

		public CommonService(string ServiceName, string ServiceDisplayName, string ServiceFileName, string ServiceSetupFormPath) : 
			base(ServiceName, ServiceDisplayName, ServiceFileName, ServiceSetupFormPath)
		{		
		}

		~CommonService()
		{			
		}

		protected override void ReleaseService()
		{
		}

		public void SetOption(bool bIsShow, int WaitInterval)
		{
			m_bShow				= bIsShow;
			m_nWaitTimeInterval = WaitInterval;
		}

		public override bool DoWhenServiceManagerClosed()
		{
			return true;
		}

		public override bool DoWhenServiceManagerLoad()
		{
			return true;
		}

		public override ServiceControllerStatus GetServiceStatus()
		{
			return SystemControl.GetStatusWin32Service(m_strServiceName);
		}

		public override void HandleWathchdogTimer()
		{
			// Any status other than Running, including the pending states, triggers a start
			// attempt on each watchdog tick.
			if (GetServiceStatus() != ServiceControllerStatus.Running)
			{
				StartService();
			}
		}

		public override bool ReadXMLFile()
		{
			return true;
		}

		public override bool StartService()
		{
			return (SystemControl.StartWin32Service(m_strServiceName));
		}

		public override bool StopService()
		{
			// If there is no executable file name, or the interval is zero, the stop is issued
			// without waiting. Otherwise WaitStopService receives the file name and
			// m_nWaitTimeInterval, which is 30000 unless SetOption changed it.
			if(m_StrServiceFileName == "" || m_nWaitTimeInterval == 0)
			{
				return (SystemControl.StopWin32Service(m_strServiceName));
			}
			else
			{
				return (SystemControl.WaitStopService(m_strServiceName, m_StrServiceFileName, m_nWaitTimeInterval));
			}			
		}
		
		public override bool ExecuteSetupDialog()
		{
			SystemControl.ExecuteFile(m_strServiceSetupFormPath);
			return true;
		}
	}	
}
