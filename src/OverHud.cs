/*
 * Declares no members, so its behaviour is only what ExtMonoBeh provides.
 */
using UnityEngine;

class OverHud : ExtMonoBeh
{
}
