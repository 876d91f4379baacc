/*
 * Describes a panorama view for one camera: horizontal and vertical field of view as float, and
 * start and end pan/tilt angles and pan/tilt move values as long.
 */
namespace WebServiceStubDll
{
	public class PanoramaDataStubModel
	{
		public string	CameraUID			{ get; set; }
		public float	HolizontalFov		{ get; set; }
		public float	VerticalFov			{ get; set; }
		public long		StartPanAngle		{ get; set; }
		public long		StartTiltAngle		{ get; set; }
		public long		EndPanAngle			{ get; set; }
		public long		EndTiltAngle		{ get; set; }
		public long		PanMoveValue		{ get; set; }
		public long		TiltMoveValue		{ get; set; }
	}
}
