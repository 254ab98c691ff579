/*
 * Wraps one NickName-schema item, identified by a key, whose single string field mirrors a value
 * kept by GDEDataManager. The constructor registers the item under its schema, and the setter
 * writes changes through. Loading reads a dictionary first, then lets the manager's saved value
 * override it. The reset methods restore the manager's default and read it back into the field.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDENickNameData : IGDEData
    {
        public GDENickNameData(string key)
            :base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

        private static string NickNameKey = "NickName";
        private string _NickName;
        public string NickName
        {
	    get { return _NickName; }
	    set
	    {
                // The setter writes through only when the value changes, so assigning the current
                // value makes no GDEDataManager call.
                if (_NickName != value)
                {
		    _NickName = value;
		    GDEDataManager.SetString(_key, NickNameKey, _NickName);
                }
	    }
        }

	public override Dictionary< string, object > SaveToDict()
	{
            Dictionary< string, object > dict = new Dictionary< string, object >();
	    dict.Add("_gdeSchema", GDESchemaKeys.NickName );

            dict.Merge(true, NickName.ToGDEDict(NickNameKey));

            return dict;
        }

        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }

        public override void LoadFromDict(string dataKey, Dictionary< string, object > dict )
        {
	    _key = dataKey;
            if (dict == null)
            {
                LoadFromSavedData(dataKey);
                return;
            }

            dict.TryGetString(NickNameKey, out _NickName);

            // This runs after the dictionary read so that a saved value wins, with the dictionary
            // value passed in as the fallback default.
            LoadFromSavedData( dataKey );
        }

        public override void LoadFromSavedData(string dataKey)
        {
	    _key = dataKey;
            _NickName = GDEDataManager.GetString(_key, NickNameKey, _NickName);
        }

	public GDENickNameData ShallowClone()
	{
            string newName = System.Guid.NewGuid().ToString();
	    // The initializer sets NickName through the setter, so the new GUID-keyed item writes its
	    // value to GDEDataManager. A null value is not written, because it equals the new object's
	    // unset field.
	    GDENickNameData newData = new GDENickNameData(newName)
	    {
	        NickName = this.NickName,
	    };
	    return newData;
	}

	public GDENickNameData DeepClone()
	{
	    GDENickNameData newData = ShallowClone();
	    return newData;
	}

	public void Reset_NickName()
	{
            GDEDataManager.ResetToDefault(_key, NickNameKey);
	    GDEDataManager.Get( _key, out var dict );
            dict.TryGetString(NickNameKey, out _NickName);
	}

        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, NickNameKey);
	    GDEDataManager.Get( _key, out var dict );
            LoadFromDict( _key, dict );
        }
    }
}
