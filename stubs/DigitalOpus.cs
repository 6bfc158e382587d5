// Stand-in for Mesh Baker's ShaderTextureProperty, which TextureBlender only names.
namespace DigitalOpus.MB.Core
{
    public class ShaderTextureProperty { }
}
