/*
 * Declares the TextureBlender interface, whose implementations check shader names, adjust texture
 * pixels and compare or copy material properties other than textures.
 */
using UnityEngine;
using DigitalOpus.MB.Core;


namespace DigitalOpus.MB.Core
{
    public interface TextureBlender
    {
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
