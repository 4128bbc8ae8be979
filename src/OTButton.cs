/*
 * A Button subclass that adds nothing; Host builds every button as this type.
 */
using UnityEngine.UI;

public class OTButton : Button
{
}
