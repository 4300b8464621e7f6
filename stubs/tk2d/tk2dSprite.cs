// Stand-in for the tk2d 2D Toolkit plug-in (not here): the plain sprite; all its state is in tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
