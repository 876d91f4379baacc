/*
 * Identifies one camera by string UID with long channel and profile numbers; layouts and wall
 * items hold lists of it.
 */
namespace WebServiceStubDll
{
	public class CameraDataStubModel
	{
		public string	CamUID			{ get; set; }
		public long		Channel			{ get; set; }
		public long		profile			{ get; set; }
	}
}
