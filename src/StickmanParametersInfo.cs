/*
 * Holds a stickman's level, equipment IDs for the hands, helmet, body armor and boots, a style and
 * a scale. These are filled either through the full constructor or by Parse from XML attributes,
 * on top of the XmlInfo base.
 */
using System.Xml;
using UnityEngine;

public class StickmanParametersInfo : XmlInfo
{
	public StickmanParametersInfo()
	{
	}
	
	public StickmanParametersInfo(string assetName) : base(assetName)
	{
	}
	
	public StickmanParametersInfo(XmlDocument xml) : base(xml)
	{
	}
	
	/// <summary>
	/// Scale defaults to 1 and style to empty, and the chestguardID argument is stored as
	/// bodyArmorID.
	/// </summary>
	public StickmanParametersInfo(int baseLevel, string leftHandID, string rightHandID, string helmetID, string chestguardID, string bootsID, float scale = 1, string style = "") 
	{
		stickmanLevel = baseLevel;
		this.leftHandID = leftHandID;
		this.rightHandID = rightHandID;
		this.helmetID = helmetID;
		this.bodyArmorID = chestguardID;
		this.bootsID = bootsID;
		this.scale = scale;
		this.style = style;
	}
	
	public int stickmanLevel { get; private set; }
	
	public string leftHandID { get; private set; }

    public string rightHandID { get; private set; }

    public string helmetID { get; private set; }

    public string bodyArmorID { get; private set; }

    public string bootsID { get; private set; }

    public string style { get; private set; }

    public float scale { get; private set; }
	
	/// <summary>
	/// Runs base.Parse first, then reads each property from the attribute of the same name using
	/// the base parsing helpers.
	/// </summary>
	public override void Parse(XmlNode xml)
	{
		base.Parse(xml);
		this.stickmanLevel = base.ParseInt(xml.Attributes.GetNamedItem("stickmanLevel"));
		this.leftHandID = base.ParseString(xml.Attributes.GetNamedItem("leftHandID"));
		this.rightHandID = base.ParseString(xml.Attributes.GetNamedItem("rightHandID"));
		this.helmetID = base.ParseString(xml.Attributes.GetNamedItem("helmetID"));
		this.bodyArmorID = base.ParseString(xml.Attributes.GetNamedItem("bodyArmorID"));
		this.bootsID = base.ParseString(xml.Attributes.GetNamedItem("bootsID"));
        this.style = base.ParseString (xml.Attributes.GetNamedItem ("style"));
		this.scale = base.ParseFloat(xml.Attributes.GetNamedItem("scale"));
        // A parsed scale of 0 falls back to 1, matching the constructor default.
        if (scale == 0) scale = 1;
	}
}
