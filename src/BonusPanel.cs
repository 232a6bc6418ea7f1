/*
 * Declares no members, so its behaviour is only what ExtMonoBeh provides.
 */
using UnityEngine;
using UnityEngine.UI;

class BonusPanel : ExtMonoBeh
{
}
