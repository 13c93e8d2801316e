/*
 * Holds a fixed, in-code table of character and pet model settings that is built once and then
 * looked up by string key. Dic fills the shared static dictionary msData on its first call and
 * returns that same dictionary on every call. Lis and Tem each call Dic before reading, so they
 * work no matter which of the three is called first. Tem joins its arguments with colons and does
 * an exact lookup, while Lis turns them into a prefix and collects every entry whose key starts
 * with it. Entries expose plain public fields, so a caller that edits a returned record changes it
 * for every later caller.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

//配置表
public class ModelConfig 
{
	public ModelConfig()
	{
	}
	/// <summary>
	/// Joins each argument's ToString with a trailing colon, so ("pet001") gives the prefix
	/// "pet001:". Each stored key also gets a colon appended before StartsWith, so only whole
	/// colon-separated segments match: ("pet") gives "pet:", which does not match "pet001:". With
	/// no arguments the prefix is empty and every entry is returned, in dictionary enumeration
	/// order. A null argument throws at ToString.
	/// </summary>
	public static List<ModelConfig> Lis(params object[] keys)
	{
		Dic();
		string key = string.Empty;
		foreach (object k in keys)
		{
			// The colon is appended after the last part too, and that is what keeps a partial
			// segment from matching.
			key += k.ToString() + ":";
		}

		List<ModelConfig> models = new List<ModelConfig>();
		foreach (KeyValuePair<string, ModelConfig> m in msData)
		{
			// Appending a colon to the stored key lets an exact key such as "pet001" match the
			// prefix "pet001:" that was built from the same value.
			if(((m.Key as string) + ":").StartsWith(key))
				models.Add(m.Value);
		}
			
		return models;
	}
	/// <summary>
	/// Returns msData itself rather than a copy, so adding or removing entries through the result
	/// changes what Lis and Tem find.
	/// </summary>
	public static Dictionary<string, ModelConfig> Dic()
	{
		// The flag is set before the entries are added, so later calls skip this whole block.
		// Dictionary.Add throws ArgumentException on a repeated key, so any new entry needs a key
		// that no other entry uses.
		if (!msIsInit)
		{
			msIsInit = true;

			// A single variable is reused, but each block assigns a new instance before setting
			// its fields, so no two entries share an object.
			ModelConfig e;
			e = new ModelConfig();
			e.key = "libby";
			e.isAnimal = false;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/p001";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			// Positions and scales are stored as brace-wrapped number pairs in text, and this
			// class never parses them.
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 450}";
			e.ideaBubblePos = "{82, 638}";
			e.particlesPos = "{0,400}";
			e.ideaBubbleKeepDuration = 101.0f;
			// The integer literal converts implicitly to the float field.
			e.ideaBubbleAgainDelay = 8;
			// Animation lists are single strings with '#' between the names.
			e.normalAnimationNames = "aniHair#aniLookup#aniNod#aniSalute#aniSmile#aniWow";
			e.clickAnimationNames = "aniSmile#aniHair#aniWand#aniSalute#aniWow#aniLookup#aniNod#aniFunnyface002#aniFunnyface005";
			// modelRect holds four comma-separated numbers with no braces.
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			// The six pet entries differ only in jsonAtlasFile and modelRect. In every pet rect
			// the first number is minus half the third, e.g. -320 with 640, or -370 with 740.
			e = new ModelConfig();
			e.key = "pet001";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet001";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-320,-6,640,920";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "pet002";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet002";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-260,-6,520,920";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "pet003";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet003";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-370,-6,740,920";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "pet004";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet004";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-320,-6,640,920";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "pet005";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet005";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-360,-6,720,920";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "pet006";
			e.isAnimal = true;
			e.nameFile = "";
			e.jsonAtlasFile = "Game/Resources/Spine/skeleton/pet/pet006";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 110}";
			e.ideaBubblePos = "{90, 350}";
			e.particlesPos = "{0,110}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniClick#aniHappy#aniSad";
			e.clickAnimationNames = "aniClick#aniHappy#aniWalk#aniSad";
			e.modelRect = "-350,-6,700,920";
			msData.Add(e.key, e);
			// The three fguest entries share one jsonAtlasFile and are told apart by defaultSkin
			// (fguesta, fguestb, fguestc) and nameFile. The two mguest entries below follow the
			// same pattern.
			e = new ModelConfig();
			e.key = "fguest001";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/HelenaVarstad.png";
			e.jsonAtlasFile = "game/skeleton/p002/fguest/fguest";
			e.defaultSkin = "fguesta";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 470}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,410}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "fguest002";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/ClaraOsterby.png";
			e.jsonAtlasFile = "game/skeleton/p002/fguest/fguest";
			e.defaultSkin = "fguestb";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 470}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,400}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "fguest003";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/IreneDolmar.png";
			e.jsonAtlasFile = "game/skeleton/p002/fguest/fguest";
			e.defaultSkin = "fguestc";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 470}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,400}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "mguest001";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/PeterHallow.png";
			e.jsonAtlasFile = "game/skeleton/p002/mguest/mguest";
			e.defaultSkin = "mguesta";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 500}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,430}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "mguest002";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/MarkusTrent.png";
			e.jsonAtlasFile = "game/skeleton/p002/mguest/mguest";
			e.defaultSkin = "mguestb";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 500}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,430}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniFunnyface002#aniFunnyface004#aniFunnyface005#aniClick#aniLookdown";
			e.modelRect = "0,0,180,730";
			msData.Add(e.key, e);
			// This entry and bella use a taller modelRect, 790 instead of 730, along with their
			// own atlas files and animation lists.
			e = new ModelConfig();
			e.key = "nina";
			e.isAnimal = false;
			e.nameFile = "game/01_common/ui/Nina.png";
			e.jsonAtlasFile = "game/skeleton/p002/nina/nina";
			e.defaultSkin = "";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 530}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,420}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniNod#aniSalute#aniSmile#aniClick#aniShock";
			e.clickAnimationNames = "aniNod#aniSalute#aniSmile#aniClick#aniShock";
			e.modelRect = "0,0,180,790";
			msData.Add(e.key, e);
			e = new ModelConfig();
			e.key = "bella";
			e.isAnimal = false;
			e.nameFile = "game/02_common/ui/Bella.png";
			e.jsonAtlasFile = "game/skeleton/p002/bella/bella";
			e.defaultSkin = "01";
			e.idleAnimation = "aniIdle";
			e.defaultAnimation = "aniIdle";
			e.ideaBubbleScale = "{-1.0, 1.0}";
			e.heartPos = "{0, 510}";
			e.ideaBubblePos = "{143, 606}";
			e.particlesPos = "{0,450}";
			e.ideaBubbleKeepDuration = 101.0f;
			e.ideaBubbleAgainDelay = 8;
			e.normalAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniSad#aniClick#aniLookdown";
			e.clickAnimationNames = "aniSalute#aniShock#aniSmile#aniNod#aniSad#aniClick#aniLookdown";
			e.modelRect = "0,0,180,790";
			msData.Add(e.key, e);
		}

		// Reached on every call, so the same dictionary is returned whether or not this call
		// filled it.
		return msData;
	}

	/// <summary>
	/// Joins the arguments with ':' and no trailing colon: ("pet001") looks up "pet001", and
	/// ("pet", "001") looks up "pet:001", which matches no stored key. It needs at least one
	/// argument, because keys[0] throws IndexOutOfRangeException on an empty call. A key that is
	/// not found returns null, so callers must check for null.
	/// </summary>
	public static ModelConfig Tem(params object[] keys)
	{
		Dic();

		StringBuilder sb = new StringBuilder(keys[0].ToString());
		if (keys.Length > 1)
			for (int i = 1; i < keys.Length; i++)
			{
				sb.Append(":").Append(keys[i].ToString());
			}

		ModelConfig m;
		if (msData.TryGetValue(sb.ToString(), out m))
		{
			return m;
		}
		return null;
	}

	/// <summary>
	/// Static and shared by every caller. It starts empty when the type is initialized and is
	/// filled only by Dic.
	/// </summary>
	protected static Dictionary<string, ModelConfig> msData = new Dictionary<string, ModelConfig>();
	/// <summary>
	/// Set once by Dic and never cleared here, so the table is filled at most once.
	/// </summary>
	protected static bool msIsInit = false;

	/// <summary>
	/// Holds the same string that Dic uses as this entry's dictionary key.
	/// </summary>
	public string key;
	/// <summary>
	/// Set to true for the pet entries and false for every other entry.
	/// </summary>
	public bool isAnimal;
	/// <summary>
	/// Empty for the libby and pet entries, and an image path for the rest.
	/// </summary>
	public string nameFile;
	public string jsonAtlasFile;
	/// <summary>
	/// Empty for some entries, while the guest entries and bella name a skin within their shared
	/// atlas.
	/// </summary>
	public string defaultSkin;
	public string idleAnimation;
	public string defaultAnimation;
	public string ideaBubbleScale;
	public string heartPos;
	public string ideaBubblePos;
	public string particlesPos;
	/// <summary>
	/// Set to 101.0 for every entry in the table.
	/// </summary>
	public float ideaBubbleKeepDuration;
	public float ideaBubbleAgainDelay;
	/// <summary>
	/// normalAnimationNames and clickAnimationNames are identical for the guest, nina and bella
	/// entries but differ for libby and the pets.
	/// </summary>
	public string normalAnimationNames;
	public string clickAnimationNames;
	public string modelRect;
}
