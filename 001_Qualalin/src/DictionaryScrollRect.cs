using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Adds no members; all behaviour is inherited unchanged from QualalinScrollRect.
/// </summary>
public class DictionaryScrollRect : QualalinScrollRect
{

}
