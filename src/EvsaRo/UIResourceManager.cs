/*
 * Gives UI code one place to fetch shared assets. The font, its material and two unit icon prefabs
 * are loaded from Resources on first request and kept in static fields for later calls. Every
 * sprite getter instead passes a fixed SpriteID to ResourceLoader.GetResource and caches nothing
 * here. All members are static, so no instance is ever needed, and UI_LAYER exposes the index of
 * the layer named GUI.
 */
using UnityEngine;

namespace EvsaRo
{
    public class UIResourceManager
    {
        private const string ROBO_TECH_FONT_PATH = "Fonts/ROBOTECH GP";
        private const string UNIT_INFO_ICON_PREFAB_PATH = "MivatixTemp/PlanetInfo/UnitInfoIcon";
        private const string UNIT_ICON_PREFAB_PATH = "MivatixTemp/PlanetInfo/UnitIcon";


        /// <summary>
        /// LayerMask.NameToLayer returns -1 when no layer has this name; the value is read once,
        /// when the class is first used.
        /// </summary>
        public static readonly int UI_LAYER = LayerMask.NameToLayer("GUI");

        private static Font m_fontRoboTech = null;
        private static Material m_matRoboTech = null;

        private static GameObject m_unitInfoIconPrefab = null;
        private static GameObject m_unitIconPrefab = null;

        public static Font GetRoboTechFont()
        {
            // Lazy load: if Resources.Load finds nothing it returns null, the field stays null and
            // the next call tries again. Unity's == null is also true for a destroyed object, so a
            // destroyed asset is loaded afresh.
            if (m_fontRoboTech == null)
            {
                m_fontRoboTech = Resources.Load<Font>(ROBO_TECH_FONT_PATH);
            }

            return m_fontRoboTech;
        }

        public static Material GetRoboTechMaterial()
        {
            if (m_matRoboTech == null)
            {
                m_matRoboTech = Resources.Load<Material>(ROBO_TECH_FONT_PATH);
            }

            return m_matRoboTech;
        }

        /// <summary>
        /// The sprite getters keep no cache of their own; each call goes straight to ResourceLoader
        /// with its fixed SpriteID.
        /// </summary>
        public static Sprite GetPlanetInfoMainBodySprite()
        {
            return ResourceLoader.GetResource(SpriteID.PlanetInfoMainBody);
        }
        public static Sprite GetPlanetInfoMainTipSprite()
        {
            return ResourceLoader.GetResource(SpriteID.PlanetInfoMainTip);
        }
        public static Sprite GetPlanetInfoSubBodySprite()
        {
            return ResourceLoader.GetResource(SpriteID.PlanetInfoSubBody);
        }
        public static Sprite GetPlanetInfoSubTipSprite()
        {
            return ResourceLoader.GetResource(SpriteID.PlanetInfoSubTip);
        }

        public static Sprite GetUnitInfoMainBodySprite()
        {
            return ResourceLoader.GetResource(SpriteID.UnitInfoMainBody);
        }
        public static Sprite GetUnitInfoMainTipSprite()
        {
            return ResourceLoader.GetResource(SpriteID.UnitInfoMainTip);
        }
        public static Sprite GetUnitInfoSubBodySprite()
        {
            return ResourceLoader.GetResource(SpriteID.UnitInfoSubBody);
        }
        public static Sprite GetUnitInfoSubTipSprite()
        {
            return ResourceLoader.GetResource(SpriteID.UnitInfoSubTip);
        }

        public static Sprite GetStatIconStaminaSprite()
        {
            return ResourceLoader.GetResource(SpriteID.StatStamina);
        }
        public static Sprite GetStatIconKnowledgeSprite()
        {
            return ResourceLoader.GetResource(SpriteID.StatKnowledge);
        }
        public static Sprite GetStatIconAbilitySprite()
        {
            return ResourceLoader.GetResource(SpriteID.StatAbility);
        }
        public static Sprite GetEquipIconWeaponSprite()
        {
            return ResourceLoader.GetResource(SpriteID.EquipWeaponIcon);
        }
        public static Sprite GetEquipIconArmorSprite()
        {
            return ResourceLoader.GetResource(SpriteID.EquipArmorIcon);
        }

        /// <summary>
        /// Same lazy pattern as the font. Resources.Load returns the prefab asset itself, so
        /// callers must Instantiate it to get an object in the scene.
        /// </summary>
        public static GameObject GetUnitInfoIconPrefab()
        {
            if (m_unitInfoIconPrefab == null)
            {
                m_unitInfoIconPrefab = Resources.Load<GameObject>(UNIT_INFO_ICON_PREFAB_PATH);
            }

            return m_unitInfoIconPrefab;
        }

        public static GameObject GetUnitIconPrefab()
        {
            if (m_unitIconPrefab == null)
            {
                m_unitIconPrefab = Resources.Load<GameObject>(UNIT_ICON_PREFAB_PATH);
            }

            return m_unitIconPrefab;
        }
    }
}
