/*
 * Maps a material's enabled shader keywords to the names of the sub-properties that apply. A null
 * result means none are enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace TC.Shader
{
    public abstract class TCPropertyGroup
    {
        /// <summary>
        /// 主属性名称
        /// </summary>
        public string MainName = string.Empty;
        public abstract string[] GetEnabledSubNames(Material material);
    }

    /// <summary>
    /// 其他属性受TCShader主属性开关控制
    /// </summary>
    public class TCTogglePropertyGroup : TCPropertyGroup
    {
        /// <summary>
        /// 主属性的关键符
        /// </summary>
        public string MainKeyword;

        /// <summary>
        /// 子属性名称
        /// </summary>
        public string[] SubNames;

        public override string[] GetEnabledSubNames(Material material)
        {
            // The sub-names are returned only while the main keyword is enabled on the material.
            if (!material.IsKeywordEnabled(MainKeyword)) return null;

            return SubNames;
        }
    }

    /// <summary>
    /// 某属性影响其他属性
    /// </summary>
    public class TCKeywordPropertyGroup : TCPropertyGroup
    {
        /// <summary>
        /// 子属性名称
        /// </summary>
        public Dictionary<string, string[]> SubNames;

        public override string[] GetEnabledSubNames(Material material)
        {
            if (SubNames == null) return null;

            // Returns the names for the first enabled keyword in the dictionary's enumeration
            // order. Later matches are ignored.
            foreach (var pair in SubNames)
                if (material.IsKeywordEnabled(pair.Key))
                    return pair.Value;

            return null;
        }
    }
}
