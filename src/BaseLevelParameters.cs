using System.Xml;

/// <summary>
/// One player level from xml/StickmanProgress: the base stats at that level and the total
/// experience needed to reach it.
/// </summary>
public class BaseLevelParameters : XmlInfo
{
	public BaseLevelParameters()
	{
	}

	public RagdollParameters baseParameters { get; private set; }

	/// <summary>
	/// Total experience, counted from the start of the game, at which this level is reached.
	/// </summary>
	public int expierence { get; private set; }

	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.baseParameters = base.ParseRagdollParameters(xml);
		this.expierence = base.ParseInt(xml.Attributes.GetNamedItem("expierence"));
	}
}
