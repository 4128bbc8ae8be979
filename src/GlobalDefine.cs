/*
 * Holds string constants for a first-play key and a Spoon tag.
 */
using UnityEngine;

class GlobalDefine {

    public const string PLAYER_FIRST_PLAY = "key_first_play";

    public const string TAG_SPOON = "Spoon";

}
