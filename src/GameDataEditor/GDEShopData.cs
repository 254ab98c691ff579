/*
 * Wraps one Shop-schema item with two integer fields and two string fields, each mirrored in
 * GDEDataManager under the item's key. Setters write changed values through, and SaveToDict
 * flattens the fields into a dictionary tagged with the Shop schema. LoadFromDict reads a
 * dictionary, then lets the saved values override it. Each per-field reset restores only that
 * field, while ResetAll restores all four and reloads them.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEShopData : IGDEData
    {
        /// <summary>
        /// Because registration happens in the constructor, every instance, including each clone,
        /// is registered with GDEDataManager as soon as it exists.
        /// </summary>
        public GDEShopData(string key)
            :base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        private static string rewardCoinKey = "rewardCoin";
        private int _rewardCoin;
        public int rewardCoin
        {
	    get { return _rewardCoin; }
	    set
	    {
                // Comparing first means that assigning the same number again makes no SetInt call.
                if (_rewardCoin != value)
                {
		    _rewardCoin = value;
		    GDEDataManager.SetInt(_key, rewardCoinKey, _rewardCoin);
                }
	    }
        }

        private static string priceKey = "price";
        private int _price;
        public int price
        {
	    get { return _price; }
	    set
	    {
                if (_price != value)
                {
		    _price = value;
		    GDEDataManager.SetInt(_key, priceKey, _price);
                }
	    }
        }

        private static string productNameKey = "productName";
        private string _productName;
        public string productName
        {
	    get { return _productName; }
	    set
	    {
                if (_productName != value)
                {
		    _productName = value;
		    GDEDataManager.SetString(_key, productNameKey, _productName);
                }
	    }
        }

        private static string spriteNameKey = "spriteName";
        private string _spriteName;
        public string spriteName
        {
	    get { return _spriteName; }
	    set
	    {
                if (_spriteName != value)
                {
		    _spriteName = value;
		    GDEDataManager.SetString(_key, spriteNameKey, _spriteName);
                }
	    }
        }

	public override Dictionary< string, object > SaveToDict()
	{
            Dictionary< string, object > dict = new Dictionary< string, object >();
	    dict.Add("_gdeSchema", GDESchemaKeys.Shop );

            dict.Merge(true, rewardCoin.ToGDEDict(rewardCoinKey));
            dict.Merge(true, price.ToGDEDict(priceKey));
            dict.Merge(true, productName.ToGDEDict(productNameKey));
            dict.Merge(true, spriteName.ToGDEDict(spriteNameKey));

            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary< string, object > dict )
        {
	    _key = dataKey;
            // With no dictionary, the current field values become the defaults for the saved-data
            // read.
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetInt(rewardCoinKey, out _rewardCoin);
            dict.TryGetInt(priceKey, out _price);
            dict.TryGetString(productNameKey, out _productName);
            dict.TryGetString(spriteNameKey, out _spriteName);

            // Every field is reread from saved data, using the dictionary values as defaults. For
            // example, a saved price of 50 replaces a dictionary price of 30.
            LoadFromSavedData( dataKey );
        }

        public override void LoadFromSavedData(string dataKey)
        {
	    _key = dataKey;
            _rewardCoin = GDEDataManager.GetInt(_key, rewardCoinKey, _rewardCoin);
            _price = GDEDataManager.GetInt(_key, priceKey, _price);
            _productName = GDEDataManager.GetString(_key, productNameKey, _productName);
            _spriteName = GDEDataManager.GetString(_key, spriteNameKey, _spriteName);
        }

	public GDEShopData ShallowClone()
	{
            string newName = System.Guid.NewGuid().ToString();
	    // The copy gets a fresh GUID key, and its values go through the setters. A price or
	    // rewardCoin of 0, or a null name, matches the new object's unset field, so it is not
	    // written under the new key.
	    GDEShopData newData = new GDEShopData(newName)
	    {
	        rewardCoin = this.rewardCoin,
	        price = this.price,
	        productName = this.productName,
	        spriteName = this.spriteName
	    };
	    return newData;
	}

	public GDEShopData DeepClone()
	{
	    // This returns the same result as ShallowClone, because all four fields are ints or
	    // strings.
	    GDEShopData newData = ShallowClone();
	    return newData;
	}

	public void Reset_rewardCoin()
	{
            GDEDataManager.ResetToDefault(_key, rewardCoinKey);
	    GDEDataManager.Get( _key, out var dict );
            // Only _rewardCoin is refreshed; the other three fields keep their in-memory values.
            dict.TryGetInt(rewardCoinKey, out _rewardCoin);
	}

	public void Reset_price()
	{
            GDEDataManager.ResetToDefault(_key, priceKey);
	    GDEDataManager.Get( _key, out var dict );
            dict.TryGetInt(priceKey, out _price);
	}

	public void Reset_productName()
	{
            GDEDataManager.ResetToDefault(_key, productNameKey);
	    GDEDataManager.Get( _key, out var dict );
            dict.TryGetString(productNameKey, out _productName);
	}

	public void Reset_spriteName()
	{
            GDEDataManager.ResetToDefault(_key, spriteNameKey);
	    GDEDataManager.Get( _key, out var dict );
            dict.TryGetString(spriteNameKey, out _spriteName);
	}

        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, productNameKey);
            GDEDataManager.ResetToDefault(_key, spriteNameKey);
            GDEDataManager.ResetToDefault(_key, rewardCoinKey);
            GDEDataManager.ResetToDefault(_key, priceKey);
	    GDEDataManager.Get( _key, out var dict );
            // LoadFromDict ends by calling LoadFromSavedData, so after these resets every field is
            // read back from the manager.
            LoadFromDict( _key, dict );
        }
    }
}
