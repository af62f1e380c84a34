using UnityEngine;

/// <summary>
/// Sprite tables that the scene sets.
/// </summary>
public class TextureTableManager : MonoBehaviour {
	public Sprite[] spriteRectIcons;
	public Sprite[] spriteSubIcons;
}
