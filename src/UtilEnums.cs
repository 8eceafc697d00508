/*
 * Shared enums for languages, gender, distribution platforms, stores, games and each game's items.
 * Several have explicit values, and ELang skips 10.
 */
using UnityEngine;

public enum ELang
{
	eEnglish 				= 0,
	eSpanish				= 1,
	eGerman					= 2,
	eChinese				= 3,
	ePortuguese				= 4,
	eRussian				= 5,
	eJapanese				= 6,
	eFrench					= 7,
	eKorea					= 8,
	eSwedish				= 9,
	eItalian				= 11,
	eChineseTraditional		= 12,
	eThai					= 13,
	eIndonesian				= 14,
	eTurkish				= 15
}

/// <summary>
/// PlayGenderVoice treats every value other than girl as male.
/// </summary>
public enum EGender
{
	girl	= 0,
	boy 	= 1
}

public enum FlurryPlatform {
	defaultPlatform,
	fingerprintPlay,
	mobango,
	MTNGroup,
	ideaCellular,
	turkcell,
	telecomItalia,
	appitalism,
	movile9,
	_1movile,
	socio,
	playphone,
	nook,
	mondiaMedia,
	playaway,
	xiaomi
}

public enum EPlatform{
	none,
	googlePlay,
	amazon,
	apple,
	web
}

/// <summary>
/// Values do not follow declaration order, so convert by value, not by position.
/// </summary>
public enum EGames {
	Ocean 		= 1,
	NorthPole	= 4,
	Forest		= 3,
	Desert		= 2,
	Sky 		= 5

}
/// <summary>
/// ShakeTablet maps each group to its own sprite, and all to the sky one.
/// </summary>
public enum ElementsGroup {
	instruments 	=0,
	toys			=1,
	fruits			=2, 
	animals 		=3,
	all 			=4
}

/// <summary>
/// Both standBy components choose per-animal wait tables by these values.
/// </summary>
public enum EAnimals {
	cowy	= 0,
	lisa	= 1,
	billy	= 2,
	bobby	= 3
}

public enum EGame1Instrument {
	bateria		= 0,
	flauta		= 1,
	guitarra	= 2,
	piano		= 3,
	violin		= 4
}

public enum EGame3Fruits {
	cerezas		= 0,
	manzana		= 1,
	naranja		= 2,
	platano		= 3,
	uvas		= 4
}

public enum EGame4Vehicle {
	plane 		= 0,
	helicopter	= 1,
	airBallon	= 2
}

public enum EGame4Animals {
	seal		= 0,
	polarHare	= 1,
	polarBear	= 2,
	penguin		= 3,
	polarFox	= 4
}

public enum EToys {
	bike	= 0,
	doll 	= 1,
	teddy 	= 2,
	ball 	= 3,
	train 	= 4
}
