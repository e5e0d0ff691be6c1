/*
 * Holds shared UI constants: tab colors, layer positions, resource folder prefixes and the UI
 * sound folder. It also has helpers that read image keys from DataTable and turn item, pet and
 * rune grades into colors or color tags. The three grade-color helpers use one six-color palette,
 * send unmatched grades to the first color through default, and normalize the color through
 * ConvertRGBToHex unless isHex is false.
 */
using UnityEngine;
using OBTARIX;
using RuneConstant;
namespace UIConstants
{
	public class UIConst
	{
		// UITab의 색상
		static public readonly Color UITabEnable = new Color(0.9804f/*250*/, 0.8941f/*228*/, 0.6f/*153*/, 1.0f);				// 탭 활성화 상태 색상
		/// <summary>
		/// Each component is the byte value in the inline note divided by 255, with full alpha.
		/// </summary>
		static public readonly Color UITabSelect = new Color(1.0f/*255*/, 1.0f/*255*/, 1.0f/*255*/, 1.0f);					// 탭 선택 된 상태
		static public readonly Color UITabDisable = new Color(0.3216f/*82*/,0.2941f/*75*/,0.2471f/*63*/, 1.0f);				// 탭 비활성화 상태 색상

		public const int AreaCount = 9;																						// 9구역, debuff pattern 적용영역
		

		/// <summary>
		/// Both values are -1000: one is the base position and the other the spacing between UI
		/// layers.
		/// </summary>
		public const float DefaultUILayerPosition = -1000.0f;																// UI가 뜨는 Layer의 기본 위치
		public const float UILayerGap = -1000f;																				// UI Layer 사이의 간격

		/// <summary>
		/// Each folder prefix ends with a slash, so a file name can be appended to it directly.
		/// </summary>
		public const string UISkillImagePath = "UI/Textures/Skill/";														// Skill 관련 image path
		public const string UINpcImagePath = "UI/Textures/Npc/";															// Npc image path
		public const string UINpcPortraitImagePath = "UI/Textures/NpcPortrait/";											// Npc portrait image path
		public const string UINpcThumbNailImagePath = "UI/Textures/NpcThumbNail/";											// Npc thumbNail image path
		public const string UIMonsterImagePath = "UI/Textures/Monster/";													// 몬스터 정보 image path
		public const string UIBackgroundPath = "UI/Textures/Background/";													// 배경 image path
		public const string UIIconMaterialItemPath = "UI/Textures/Material/";												// Material item icon path
		public const string UIIconCashItemPath = "UI/Textures/CashItem/";													// Cash item icon path
		public const string UIIconEquipItemPath = "UI/Textures/Equip/";														// Weapon item icon path
		public const string UIBuildingMaterialPath = "UI/Textures/BuildingMaterial/";										// Building material path
		public const string UIGaugePath = "UI/Textures/Gauge/";																// Gauge path
		public const string UIPetPath = "UI/Textures/Pet/";																	// Pet path
		public const string UITutorialPath = "UI/Textures/Tutorial/";														// Tutorial path
		public const string UICommonTexturePath = "UI/Textures/Common/";
		public const string UIBuffTexturePath = "UI/Textures/Buff/";
		public const string UIRunePath = "UI/Textures/Rune/";                                                               // 룬 path
		public const string UISoundPath = "Sounds/UI/";


		// dataTable의 "item_img_key"에 따른 itemCode 별 image path key를 가져온다.
		static public int GetItemImagePathKey(int itemCode)
		{
			// Returns the value in DataTable's "item_img_key" column for this itemCode's row, cast
			// to int.
			int itemImagePathKey = (int)DataTable.Instance.GetData(itemCode, "item_img_key");

			return itemImagePathKey;
		}
        static public int GetBuffImagePathKey(int buffCode)
        {
            // Same lookup as GetItemImagePathKey, reading the "buff_img_key" column for the buff
            // code.
            int itemImagePathKey = (int)DataTable.Instance.GetData(buffCode, "buff_img_key");

            return itemImagePathKey;
        }
		// petUI item grade 별 color를 반환한다.(hex code)
		static public Color GetPetGradeColor(int itemGrade, bool isHex = true)
		{
			float r = 0.0f;
			float g = 0.0f;
			float b = 0.0f;

			// Grade 1 and any grade outside 1–6 share the first color; grades 2–6 each have their
			// own.
			switch(itemGrade)
			{
				case 1:
				default:
					r = 194.0f;
					g = 228.0f;
					b = 240.0f;
					break;
				case 2:
					r = 81.0f;
					g = 201.0f;
					b = 56.0f;
					break;
				case 3:
					r = 40.0f;
					g = 171.0f;
					b = 250.0f;
					break;
				case 4:
					r = 191.0f;
					g = 105.0f;
					b = 255.0f;
					break;
				case 5:
					r = 255.0f;
					g = 174.0f;
					b = 1.0f;
					break;
				case 6:
					r = 255.0f;
					g = 44.0f;
					b = 33.0f;
					break;
			}

			// With isHex true, grade 3 (40, 171, 250) becomes roughly (0.157, 0.671, 0.980, 1).
			// With isHex false, the 0–255 values go into the Color without scaling.
			if(isHex == true)
			{
				return ConvertRGBToHex(r, g, b, 255.0f);
			}

			return new Color(r, g, b, 255.0f);
		}
		// itemUI item grade 별 color를 반환한다.(hex code)
		static public Color GetItemGradeColor(int itemGrade, bool isHex = true)
		{
			float r = 0.0f;
			float g = 0.0f;
			float b = 0.0f;

			// The int is cast to eItemGrade, so a value with no matching named case uses the
			// default branch, which is the GRAY color.
			switch((eItemGrade)itemGrade)
			{
				case eItemGrade.GRAY:
				default:
					r = 194.0f;
					g = 228.0f;
					b = 240.0f;
					break;
				case eItemGrade.GREEN:
					r = 81.0f;
					g = 201.0f;
					b = 56.0f;
					break;
				case eItemGrade.BLUE:
					r = 40.0f;
					g = 171.0f;
					b = 250.0f;
					break;
				case eItemGrade.PURPLE:
					r = 191.0f;
					g = 105.0f;
					b = 255.0f;
					break;
				case eItemGrade.YELLOW:
					r = 255.0f;
					g = 174.0f;
					b = 1.0f;
					break;
				case eItemGrade.RED:
					r = 255.0f;
					g = 44.0f;
					b = 33.0f;
					break;
			}

			if(isHex == true)
			{
				return ConvertRGBToHex(r, g, b, 255.0f);
			}

			return new Color(r, g, b, 255.0f);
		}

        // RuneUI item grade 별 color를 반환한다.(hex code)
        static public Color GetRuneGradeColor(int itemGrade, bool isHex = true)
        {
            float r = 0.0f;
            float g = 0.0f;
            float b = 0.0f;

            RuneConstant.RuneRank rune_Rank = (RuneConstant.RuneRank)itemGrade;

            switch (rune_Rank)
            {
                case RuneRank.D:
                default:
                    r = 194.0f;
                    g = 228.0f;
                    b = 240.0f;
                    break;
                case RuneRank.C:
                    r = 81.0f;
                    g = 201.0f;
                    b = 56.0f;
                    break;
                case RuneRank.B:
                    r = 40.0f;
                    g = 171.0f;
                    b = 250.0f;
                    break;
                case RuneRank.A:
                    r = 191.0f;
                    g = 105.0f;
                    b = 255.0f;
                    break;
                // S and SS share one color; only SSS maps to the last color.
                case RuneRank.SS:
                case RuneRank.S:
                    r = 255.0f;
                    g = 174.0f;
                    b = 1.0f;
                    break;
                case RuneRank.SSS:
                    r = 255.0f;
                    g = 44.0f;
                    b = 33.0f;
                    break;
            }

            if (isHex == true)
            {
                return ConvertRGBToHex(r, g, b, 255.0f);
            }

            return new Color(r, g, b, 255.0f);
        }

		// color값을 hex code로 변환한다. (uSpriteFont로 구현된 UI에서 사용하기 위해)
		static public Color ConvertRGBToHex(float r, float g, float b, float a = 255)
		{
			// Divides each component by 255, so (255, 174, 1) with the default alpha gives (1,
			// 0.682, 0.0039, 1). The result is a Color, not a string.
			Color color = new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);

			return color;
		}

		// itemUI item grade에 따라 color tag를 반환한다.
		static public string GetItemGradeColorTag(int itemGrade)
		{
			string tag = "";


			// Each tag is the hex form of the RGB used by GetItemGradeColor for that grade; for
			// example, GREEN 81, 201, 56 becomes 51C938. The default branch means the empty
			// initial value is never returned.
			switch((eItemGrade)itemGrade)
			{
				case eItemGrade.GRAY:
				default:
					tag = "[#C2E4F0]";
					break;
				case eItemGrade.GREEN:
					tag = "[#51C938]";
					break;
				case eItemGrade.BLUE:
					tag = "[#28ABFA]";
					break;
				case eItemGrade.PURPLE:
					tag = "[#BF69FF]";
					break;
				case eItemGrade.YELLOW:
					tag = "[#FFAE01]";
					break;
				case eItemGrade.RED:
					tag = "[#FF2C21]";
					break;
			}

			return tag;
		}

		// NPC의 IconImg 정보를 가져온다
		static public void GetNpcIconInfo(int npcCode, ref int width, ref int height, ref int pathKey)
		{
			// The incoming ref values are overwritten. pathKey comes from the "icon_img_key"
			// column, and the size is always 512 by 720 whatever the NPC.
			pathKey = (int)DataTable.Instance.GetData(npcCode, "icon_img_key");
			width = 512;
			height = 720;
		}

		// NPC의 portrait 정보를 가져온다.
		static public void GetNpcPortraitInfo(int npcCode, ref int width, ref int height, ref int pathKey)
		{
			// pathKey comes from the "icon_illust" column, and the size is always 176 by 138.
			pathKey = (int)DataTable.Instance.GetData(npcCode, "icon_illust");
			width = 176;
			height = 138;
		}
	}
}
