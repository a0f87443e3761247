/*
 * Exposes an item class set in the Inspector through a read-only property.
 */
using UnityEngine;

public class CategoryController : MonoBehaviour
{
	[SerializeField]
	private ItemClass _itemClass;

	public ItemClass ItemClassType { get { return _itemClass; } }
}
