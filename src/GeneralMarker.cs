using UnityEngine;

/// <summary>
/// The five-slot progress marker of games 1-4. Slot i shows element order[i]: the won ones in full
/// colour, the others faded. elementSprites holds the game's sprite of each element number.
/// </summary>
public class GeneralMarker : MonoBehaviour {
	public SpriteRenderer[] slots;
	public Sprite[] elementSprites;

	private Color _unwonColor;
	private int[] _order;

	void Awake() {
		_unwonColor = Color.white;
		_unwonColor.a = 0.3f;
	}

	/// <summary>
	/// The element numbers 0-4 in random order.
	/// </summary>
	public int[] generateRandomElementOrder() {
		int[] order = new int[5];
		for (int i = 0; i < order.Length; i++)
			order[i] = Util.getNoRepeatRandomInt(5, i == 0);
		_order = order;
		return order;
	}

	/// <summary>
	/// The first current elements of order show as won. With no order yet the slots show nothing.
	/// </summary>
	public void updateMarker(int current, int[] order) {
		for (int i = 0; i < slots.Length; i++)
			slots[i].enabled = order != null;
		if (order == null)
			return;
		_order = order;
		for (int i = 0; i < slots.Length; i++) {
			slots[i].sprite = elementSprites[order[i]];
			slots[i].color = i < current ? Color.white : _unwonColor;
		}
	}

	/// <summary>
	/// A random element of order other than order[current].
	/// </summary>
	public int getRandomOtherElemet(int current, int[] order) {
		int index = Random.Range(0, order.Length - 1);
		if (index >= current)
			index++;
		return order[index];
	}

	/// <summary>
	/// World position of the slot that shows the element.
	/// </summary>
	public Vector3 getInstrumentPos(int element) {
		return slots[System.Array.IndexOf(_order, element)].transform.position;
	}
}
