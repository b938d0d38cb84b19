// Stand-in for the spine-csharp runtime (Esoteric Software's Spine): ExposedList<T>, a growable list
// whose backing array is open to the timelines (Items) for fast indexed access.
namespace Spine {
	public class ExposedList<T> {
		public T[] Items;
		public int Count;

		public ExposedList () : this(4) {
		}

		public ExposedList (int capacity) {
			Items = new T[capacity < 1 ? 1 : capacity];
		}

		public void Add (T item) {
			if (Count == Items.Length) System.Array.Resize(ref Items, Items.Length * 2);
			Items[Count++] = item;
		}

		public void Clear () {
			System.Array.Clear(Items, 0, Count);
			Count = 0;
		}
	}
}
