/*
 * Declares orb shop result codes, purchase error codes, a rough item kind and the shop modes.
 */
using UnityEngine;

// オーブショップエラーコード
public enum OrbShopErrorCode {
	None = 0,
	/// <summary>
	/// Success uses 10000 and every failure sits at 20000 or above, so the two can be told apart by
	/// range.
	/// </summary>
	PurchaseProductSuccess = 10000,
	PurchaseProductError = 20000,
	PurchaseProductFailed = 20001,
	PurchaseProductUpperLimited = 20002,
	PurchaseProductNoCoin = 20003,
	PurchaseNotProductNum = 20004,
	BadResponse = 20005,
}

// 課金エラーコード
public enum PurchaseErrorCode {
	/// <summary>
	/// None is 0, so a default-initialized error field reads as no error.
	/// </summary>
	None = 0,
	Cancel = 1,
	ProductRequestError = 2,
	ProductRefleshError = 3,
	UpdateRequestError = 4,
	PurchaseError = 5,
	PurchaseDefferd = 6,
	WebRegisterError = 7,
	RegisterURLEmpty = 8,
	ConsumeError = 9,
	UnknownError = 10,
	InitialFaileError = 11,
	UserCanceled = 12,
}

// おおまかなアイテムタイプ
public enum RoughItemType {
	Item = 0,
	Equip = 1,
	Invalid = 2,
}

// ショップタイプ
public enum ShopType {
	None = 0,
	BuyToBag = 1,
	BuyToGarage = 2,
	SellFromBag = 3,
}
