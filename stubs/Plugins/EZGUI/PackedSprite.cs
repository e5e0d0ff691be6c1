// Stand-in for the EZ GUI kit (absent): a sprite whose frames are packed in an atlas. Nothing is
// drawn.
public class PackedSprite : AutoSpriteBase
{
}
