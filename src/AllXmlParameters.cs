/*
 * Three data tables, loaded from resource paths under xml when the class is first used, shared as
 * static fields.
 */
using UnityEngine;

public static class AllXmlParameters {

	public static ItemsInfo itemsInfo;
	public static BaseParametersInfo baseParametersInfo;
    public static ShopAdditionalItemsInfo shopAdditionalItemsInfo;
	static AllXmlParameters () {
		itemsInfo = new ItemsInfo ("xml/Items");
		baseParametersInfo = new BaseParametersInfo ("xml/StickmanProgress");
        shopAdditionalItemsInfo = new ShopAdditionalItemsInfo("xml/ShopItems");
    }
}
