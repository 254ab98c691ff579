/*
 * Wraps one "Skin" game-data item, stored under a string key, with typed price, spriteName and
 * priceType values. A property setter writes a changed value to GDEDataManager under that key,
 * while loading fills the backing fields without writing back. LoadFromDict reads a source
 * dictionary, then lets values stored in the manager override it. Each reset method restores a
 * default in the manager and rereads it.
 */
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDESkinData : IGDEData
	{
		/// <summary>
		/// These names are the keys both in the dictionaries read and written here and in
		/// GDEDataManager's storage for this item.
		/// </summary>
		private static string priceKey = "price";
		private static string spriteNameKey = "spriteName";
		private static string priceTypeKey = "priceType";

		private int _price;
		public int price {
			get { return _price; }
			set {
				// Comparing first skips a store write when the value is unchanged.
				if(_price != value)
				{
					_price = value;
					GDEDataManager.SetInt(_key, priceKey, _price);
				}
			}
		}
		private string _spriteName;
		public string spriteName {
			get { return _spriteName; }
			set {
				if(_spriteName != value)
				{
					_spriteName = value;
					GDEDataManager.SetString(_key, spriteNameKey, _spriteName);
				}
			}
		}
		private string _priceType;
		public string priceType {
			get { return _priceType; }
			set {
				if(_priceType != value)
				{
					_priceType = value;
					GDEDataManager.SetString(_key, priceTypeKey, _priceType);
				}
			}
		}

		public GDESkinData(string key) : base(key)
		{
			GDEDataManager.RegisterItem (this.SchemaName (), key);
		}

		public override Dictionary<string, object> SaveToDict ()
		{
			Dictionary<string, object> dict = new Dictionary<string, object> ();
			// Save the type of object this is.
			dict.Add ("_gdeSchema", "Skin");
			// Store it all into a Dictionary.
			dict.Merge<string, object>(true, price.ToGDEDict(priceKey));
			dict.Merge<string, object>(true, spriteName.ToGDEDict(spriteNameKey));
			dict.Merge<string, object>(true, priceType.ToGDEDict(priceTypeKey));

			return dict;
		}

		public override void UpdateCustomItems (bool rebuildKeyList = true)
		{

		}

		public override void LoadFromDict (string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			// Without a dictionary, only the saved data is loaded.
			if(dict == null)
			{
				LoadFromSavedData(dataKey);
				return;
			}

			dict.TryGetInt(priceKey, out _price);

			dict.TryGetString (spriteNameKey, out _spriteName);

			dict.TryGetString (priceTypeKey, out _priceType);

			LoadFromSavedData(dataKey);
		}

		public override void LoadFromSavedData (string dataKey)
		{
			_key = dataKey;
			// The current field is passed as the fallback, so a key with nothing stored keeps the
			// value LoadFromDict just read from the dictionary.
			_price = GDEDataManager.GetInt(_key, priceKey, _price);
			_spriteName = GDEDataManager.GetString(_key, spriteNameKey, _spriteName);
			_priceType = GDEDataManager.GetString(_key, priceTypeKey, _priceType);
		}

		public GDESkinData ShallowClone()
		{
			// A new GUID key keeps the clone's stored values apart from this item's.
			string dataKey = System.Guid.NewGuid().ToString();
			// The initializer runs the setters, which write each copied value under the new key,
			// except a price of 0 or a null string, which match the new object's unset fields.
			return new GDESkinData(dataKey)
			{
				price = price,
				spriteName = spriteName,
				priceType = priceType				}
			;
		}

		public GDESkinData DeepClone()
		{
			GDESkinData clone = ShallowClone();

			return clone;
		}

		public void Reset_price()
		{
			GDEDataManager.ResetToDefault(_key, priceKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// Rereads the restored default so the field matches the store without going through
			// the setter.
			dict.TryGetInt(priceKey, out _price);
		}

		public void Reset_spriteName()
		{
			GDEDataManager.ResetToDefault(_key, spriteNameKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(spriteNameKey, out _spriteName);
		}

		public void Reset_priceType()
		{
			GDEDataManager.ResetToDefault(_key, priceTypeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			dict.TryGetString(priceTypeKey, out _priceType);
		}

		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, spriteNameKey);
			GDEDataManager.ResetToDefault(_key, priceKey);
			GDEDataManager.ResetToDefault(_key, priceTypeKey);
			Dictionary<string, object> dict;
			GDEDataManager.Get(_key, out dict);
			// LoadFromDict also calls LoadFromSavedData, so all three fields are reloaded.
			LoadFromDict(_key, dict);
		}
	}
}
