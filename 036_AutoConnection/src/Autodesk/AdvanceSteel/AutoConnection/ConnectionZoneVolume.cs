namespace Autodesk.AdvanceSteel.AutoConnection
{
	/// <summary>
	/// A connection zone that is a volume (an element's body), as the descriptors of concrete beams and surface
	/// elements take it. Its native object is a connection zone.
	/// </summary>
	public class ConnectionZoneVolume : ConnectionZone
	{
		public unsafe ConnectionZoneVolume()
		{
			this.m_pNative = (AstConnectionZone*)Module1.NewConnectionZoneVolume();
		}
	}
}
