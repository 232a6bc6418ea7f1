/*
 * Component that only holds action, node and sound strings for a clickable object.
 */
using UnityEngine;

public class ClickAction : MonoBehaviour 
{
    public string Action;
    public string Node;
    public string Sound;
}
