/*
 * Holds fixed offsets, one per object kind, starting at zero and spaced 0x10000 apart. The class
 * only exposes these values; nothing in it combines them with anything.
 */
namespace RENSATO.SSM.MediaServer.Library.DataCenter
{
	/// <summary>
	/// Filter, Connector가 생성한 객체의 타임 오프셋 정보
	/// </summary>
	public static class CREATE_TIME_OFFSET
	{
		public static readonly long CHANNEL = 0x000000;
		public static readonly long SENSOR = 0x010000;
		public static readonly long DEVICE_SENSOR = 0x020000;
		public static readonly long RELAY = 0x030000;
		public static readonly long DEVICE_RELAY = 0x040000;
		public static readonly long TEXT_CONNECTOR = 0x050000;
		public static readonly long DEVICE_TEXT_CONNECTOR = 0x060000;
	}
}
