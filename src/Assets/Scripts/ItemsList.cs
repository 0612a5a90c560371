/*
 * Empty serializable class with no fields, so it carries no data.
 */
using UnityEngine;
[System.Serializable]
public class ItemsList
{
}
