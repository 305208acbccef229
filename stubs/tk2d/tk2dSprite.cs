// Stand-in for tk2dSprite (2D Toolkit sprite asset): the plain sprite, all in tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
