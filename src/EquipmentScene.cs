/*
 * Runs the equipment screen. The stickman's stats are the base values for the player's level plus
 * the bonuses of five equipped items, and the old values are shown beside the new. Start sets the
 * back action, records the entry stats as the old values, prepares the doll and buttons, and
 * reapplies each saved item before listening for button changes. Each change saves the item,
 * dresses the doll, refreshes the affected buttons and recomputes the stats. Head and chest
 * changes also capture an avatar picture and store it as a base64 PNG.
 */
using UnityEngine;
using UnityEngine.UI;
using InAppPurchaser;

public class EquipmentScene : StickmanMain
{
	/// <summary>
	/// Scene the back action loads; other code can set it before this scene opens.
	/// </summary>
	public static string LastSceneName  = "Menu";
	private RagdollParameters baseStickmanParameters;
	private RagdollParameters oldStickmanParameters;
	private RagdollParameters newStickmanParameters;


	public SingleParameterView attackView;
	public SingleParameterView defenceView;
	public SingleParameterView rageView;
	public SingleParameterView healthView;
	public SingleParameterView speedView;
	public SingleParameterView blockView;
	public DollViewController dollView;
	public EquipmentButtonsController buttonsController;
	public RectTransform avatarFrame;
	
	public Image backgroundImage;
	public Image dollFrame;

    private static string avatar_key = "stickman_avatar_texture"; 
	
	// Use this for initialization
	protected override void Start ()
	{
        base.Start();
		Main.CreateActionList();
		Main.AddBackAction(() => {
			Main.LoadSceneS(EquipmentScene.LastSceneName);
		});
		BaseLevelParameters currentBaseParameter = AllXmlParameters.baseParametersInfo.GetBaseParameters(PlayerStickmanProfile.PlayerLevel);
		baseStickmanParameters = currentBaseParameter.baseParameters;
		UpdateNewParameters();
		// The stats at entry become the old values that every later view update compares against.
		oldStickmanParameters = newStickmanParameters;
		UpdateParameterViews();
		dollView.Init ();
		buttonsController.Init ();


		// Each body part's saved item goes through the same path as a button change, before the
		// button event is subscribed.
		foreach (BodyPart bodyPart in System.Enum.GetValues(typeof(BodyPart)))
		{
			ChangeItem(bodyPart , PlayerStickmanProfile.GetItemID(bodyPart));
		}

		buttonsController.OnButtonViewUpdated += ChangeItem;
	}
	
	private void ChangeItem(BodyPart bodyPart , string itemID){
		// Read before saving, so the button of the previously equipped item can be refreshed too.
		string oldItemId = PlayerStickmanProfile.GetItemID (bodyPart);
		PlayerStickmanProfile.SetItemID (bodyPart , itemID);
		dollView.SetCloth (bodyPart , itemID);

		EquipmentItemScript itemButton;

		// Both hand lists are searched for both the old and the new item, so matching buttons
		// under either hand are refreshed.
		if(bodyPart == BodyPart.LeftHand || bodyPart == BodyPart.RightHand)
		{
			itemButton = buttonsController.GetItemButtonByID(BodyPart.LeftHand , oldItemId); 
			if (itemButton != null)
			{
				itemButton.UpdateState();
			}
			itemButton = buttonsController.GetItemButtonByID(BodyPart.LeftHand , itemID);
			if (itemButton != null)
			{
				itemButton.UpdateState();
			}
			itemButton = buttonsController.GetItemButtonByID(BodyPart.RightHand , oldItemId);
			if (itemButton != null)
			{
				itemButton.UpdateState();
			}
			itemButton = buttonsController.GetItemButtonByID(BodyPart.RightHand , itemID);
			if (itemButton != null)
			{
				itemButton.UpdateState();
			}
		}else
		{
			itemButton = buttonsController.GetItemButtonByID(bodyPart, oldItemId);
			if (itemButton != null)
				itemButton.UpdateState();
			
			itemButton = buttonsController.GetItemButtonByID(bodyPart, itemID);
			if (itemButton != null)
				itemButton.UpdateState();

			// The background and frame are hidden during the capture and shown again afterwards,
			// so the snapshot holds only the doll.
			if (bodyPart == BodyPart.Head || bodyPart == BodyPart.Chest)
			{
				backgroundImage.enabled = false; 
				dollFrame.enabled = false;
				MakeAvatar(Camera.main,avatarFrame);
				backgroundImage.enabled = true; 
				dollFrame.enabled = true;

			}
		}
		UpdateNewParameters();
		UpdateParameterViews();
		
	}
	
	/// <summary>
	/// Adds the bonus of each equipped item to the base stats, using the parameter type's addition
	/// operator.
	/// </summary>
	private void UpdateNewParameters(){
		newStickmanParameters = baseStickmanParameters + AllXmlParameters.itemsInfo.GetItemParameters (PlayerStickmanProfile.HelmetId).bonus;
		newStickmanParameters += AllXmlParameters.itemsInfo.GetItemParameters (PlayerStickmanProfile.LeftHandId).bonus;
		newStickmanParameters += AllXmlParameters.itemsInfo.GetItemParameters (PlayerStickmanProfile.RightHandId).bonus;
		newStickmanParameters += AllXmlParameters.itemsInfo.GetItemParameters (PlayerStickmanProfile.ChestGuardId).bonus;
		newStickmanParameters += AllXmlParameters.itemsInfo.GetItemParameters (PlayerStickmanProfile.BootsId).bonus;

	}
	
	private void UpdateParameterViews(){
		attackView.UpdateParameter (oldStickmanParameters.attack , newStickmanParameters.attack);
		defenceView.UpdateParameter (oldStickmanParameters.defence , newStickmanParameters.defence);
		rageView.UpdateParameter (oldStickmanParameters.rage , newStickmanParameters.rage);
		healthView.UpdateParameter (oldStickmanParameters.maxHealth , newStickmanParameters.maxHealth);
		speedView.UpdateParameter (oldStickmanParameters.maxSpeed , newStickmanParameters.maxSpeed);
		blockView.UpdateParameter (oldStickmanParameters.block , newStickmanParameters.block);
	}



    /// <summary>
    /// Reduces the frame's world corners to a min/max box in screen pixels. The main camera then
    /// renders into a screen-sized texture, and that box is copied out and saved.
    /// </summary>
    private void MakeAvatar(Camera camera, RectTransform rect)
    {
		Vector3[] corners = new Vector3[4];
		rect.GetWorldCorners(corners);
		Vector2 min = Vector2.Min(Vector2.Min(Vector2.Min(corners[0], corners[1]), corners[2]), corners[3]);
		Vector2 max = Vector2.Max(Vector2.Max(Vector2.Max(corners[0], corners[1]), corners[2]), corners[3]);
		min = camera.WorldToScreenPoint(min);
		max = camera.WorldToScreenPoint(max);

		// Screen corners at (100,200) and (300,500) give a 200 by 300 area starting at (100,200).
		Rect area = new Rect(min, max - min);

		RenderTexture renderTexture = new RenderTexture (Screen.width,Screen.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Linear);
		Camera.main.targetTexture = renderTexture;
		RenderTexture.active = Camera.main.targetTexture;

        Texture2D source= new Texture2D(
			(int) area.width, 
			(int) area.height, 
			TextureFormat.ARGB32, 
			false
		);

		Camera.main.Render();

		// Reads from the render texture made active above. The camera target and active texture
		// are then cleared so normal rendering resumes.
		source.ReadPixels(area , 0, 0);
		
        source.Apply();

		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);

		SaveAvatar (source);
		Destroy(source);


    }


    /// <summary>
    /// Returns null when no avatar was saved. Otherwise the base64 PNG is decoded into a new
    /// texture, which LoadImage resizes from its 2 by 2 start.
    /// </summary>
    public static Texture2D GetAvatar()
    {
        if (PlayerPrefs.HasKey(avatar_key))
        {
            string base64String =  PlayerPrefs.GetString(avatar_key);
            byte[] bytes = System.Convert.FromBase64String(base64String);                        

            Texture2D texture = new Texture2D(2,2);
            texture.LoadImage(bytes);

		

            return texture;
        }
        return null;
    }

    public static void SaveAvatar(Texture2D source)
    {
        string textureString = System.Convert.ToBase64String(source.EncodeToPNG());
        PlayerPrefs.SetString(avatar_key, textureString);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// Unsubscribes, so the buttons controller stops calling into this destroyed scene.
	/// </summary>
	void OnDestroy(){
		buttonsController.OnButtonViewUpdated -= ChangeItem;
	}

}
