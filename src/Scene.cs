/*
 * Three scene identifiers numbered 0 to 2, SCENE_LOGIN first.
 */
using UnityEngine;

public enum Scene
{
    SCENE_LOGIN,
    SCENE_MAIN,
    SCENE_PLAY
}
