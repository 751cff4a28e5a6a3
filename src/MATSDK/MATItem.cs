using UnityEngine;

namespace MATSDK
{
	/// <summary>
	/// Represents an item that is being purchased.
	/// </summary>
	public struct MATItem
	{
		/// <summary>
		/// The name of the item.
		/// </summary>
		public string name;

		/// <summary>
		/// Optionally pass in the item quantity.
		/// </summary>
		public int? quantity;

		/// <summary>
		/// Optionally pass in the unit price of the item.
		/// </summary>
		public double? unitPrice;
		
		/// <summary>
		/// Optionally pass in the revenue for the item.
		/// </summary>
		public double? revenue;

		/// <summary>
		/// Optional attribute to be added to the item. This is separate from the attrubutes sent as
		/// part of the event.
		/// </summary>
		public string attribute1;

		/// <summary>
		/// Optional attribute to be added to the item. This is separate from the attrubutes sent as
		/// part of the event.
		/// </summary>
		public string attribute2;

		/// <summary>
		/// Optional attribute to be added to the item. This is separate from the attrubutes sent as
		/// part of the event.
		/// </summary>
		public string attribute3;

		/// <summary>
		/// Optional attribute to be added to the item. This is separate from the attrubutes sent as
		/// part of the event.
		/// </summary>
		public string attribute4;

		/// <summary>
		/// Optional attribute to be added to the item. This is separate from the attrubutes sent as
		/// part of the event.
		/// </summary>
		public string attribute5;

			
		/// <summary>
		/// A struct constructor must assign every field, so each optional value is set to null
		/// here. Null means the value was not given.
		/// </summary>
		public MATItem(string name)
		{
			this.name = name;
			unitPrice = null;
			quantity = null;		
			revenue = null;
			attribute1 = null;
			attribute2 = null;
			attribute3 = null;
			attribute4 = null;
			attribute5 = null;
		}
		
	}
}
