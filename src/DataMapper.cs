using System;
using System.Collections;


	/// <summary>
	/// Row list bound to the "CostumeData_AOS" sheet. The data getter replaces a null list with an
	/// empty one, so callers never get null.
	/// </summary>
	public class CostumeData_AOSMapper : DataMapperList {
		public override string dataSheetName {
			get {return "CostumeData_AOS";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}


	/// <summary>
	/// Bound to the "CostumeData_iOS" sheet, with the same null-safe data getter as
	/// CostumeData_AOSMapper.
	/// </summary>
	public class CostumeData_iOSMapper : DataMapperList {
		public override string dataSheetName {
			get {return "CostumeData_iOS";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "CostumeUnlockConditionData" sheet, with the same null-safe data getter.
	/// </summary>
	public class CostumeUnlockConditionDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "CostumeUnlockConditionData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "ExpertStageData" sheet, with the same null-safe data getter.
	/// </summary>
	public class ExpertStageDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "ExpertStageData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "FieldData" sheet, with the same null-safe data getter.
	/// </summary>
	public class FieldDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "FieldData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "JumpStageData" sheet, with the same null-safe data getter.
	/// </summary>
	public class JumpStageDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "JumpStageData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "LocalCostumeTextData" sheet, with the same null-safe data getter.
	/// </summary>
	public class LocalCostumeTextDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "LocalCostumeTextData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "LocalTextData" sheet, with the same null-safe data getter.
	/// </summary>
	public class LocalTextDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "LocalTextData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "SaveData" sheet, with the same null-safe data getter.
	/// </summary>
	public class SaveDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "SaveData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "StageClearSaveData2" sheet, with the same null-safe data getter.
	/// </summary>
	public class StageClearSaveData2Mapper : DataMapperList {
		public override string dataSheetName {
			get {return "StageClearSaveData2";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "StageData" sheet, with the same null-safe data getter.
	/// </summary>
	public class StageDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "StageData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "StageModeAdCooltimeData" sheet, with the same null-safe data getter.
	/// </summary>
	public class StageModeAdCooltimeDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "StageModeAdCooltimeData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "StageModeData" sheet, with the same null-safe data getter.
	/// </summary>
	public class StageModeDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "StageModeData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "StageModeSaveData2" sheet, with the same null-safe data getter.
	/// </summary>
	public class StageModeSaveData2Mapper : DataMapperList {
		public override string dataSheetName {
			get {return "StageModeSaveData2";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}


	/// <summary>
	/// Base list of rows for one data sheet, which dataSheetName names. Every member except the
	/// indexer setter goes through the virtual data property, so subclasses that recreate a null
	/// list stay usable.
	/// </summary>
	public class DataMapperList : System.Collections.IEnumerable, System.Collections.Generic.IList<DataMapperTuple>
	{
		protected System.Collections.Generic.List<DataMapperTuple> _data = new System.Collections.Generic.List<DataMapperTuple>();
		/// <summary>
		/// Stays -1 until the indexer is first used.
		/// </summary>
		private int _currentTupleIndex = -1;

		#region "Base Code"
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return (System.Collections.IEnumerator) this.data.GetEnumerator();
		}

		System.Collections.Generic.IEnumerator<DataMapperTuple> System.Collections.Generic.IEnumerable<DataMapperTuple>.GetEnumerator () {
			return (System.Collections.Generic.IEnumerator<DataMapperTuple>) this.data.GetEnumerator();
		}

		/// <summary>
		/// Subclasses override this to create the list on first use if _data is null.
		/// </summary>
		public virtual System.Collections.Generic.List<DataMapperTuple> data {
			get {
				return this._data;
			}
		}

		public virtual string dataSheetName {
			get {
				// Empty in the base; each subclass returns its own sheet name.
				return string.Empty;
			}
		}

		public int currentTupleIndex {
			get {
				return _currentTupleIndex;
			}
			private set {
				this._currentTupleIndex = value;
			}
		}

		#region IList<DataMapperTuple> implementation
		public DataMapperTuple this[int index] {
			get {
				// Recorded before the access, so an out-of-range index is kept even though the
				// access throws.
				currentTupleIndex = index;
				return this.data[index];
			}
			set {
				currentTupleIndex = index;
				// Writes the field rather than data, so an override of data is bypassed here.
				_data[index] = value;
			}
		}

		public void Add (DataMapperTuple value)
		{
			this.data.Add(value);
		}

		public void Clear ()
		{
			this.data.Clear();
		}

		public bool Contains (DataMapperTuple value)
		{
			return this.data.Contains(value);
		}

		public int IndexOf (DataMapperTuple value)
		{
			return this.data.IndexOf(value);
		}

		public void Insert (int index, DataMapperTuple value)
		{
			this.data.Insert(index, value);
		}

		public bool IsFixedSize
		{
			get {
				return true;
			}
		}

		public bool IsReadOnly
		{
			get {
				return false;
			}
		}

		public bool Remove (DataMapperTuple value)
		{
			return this.data.Remove(value);
		}

		public void RemoveAt (int index)
		{
			this.data.RemoveAt(index);
		}
		#endregion

		#region ICollection<DataMapperTuple> implementation

		public void CopyTo (DataMapperTuple[] array, int index)
		{
			this.data.CopyTo(array, index);
		}

		public int Count
		{
			get {
				return this.data.Count;
			}
		}

		#endregion

		#region IEnumerable<DataMapperTuple> implementation
		/// <summary>
		/// Returns the List struct enumerator so foreach avoids boxing. Adding or removing rows
		/// while enumerating makes MoveNext throw.
		/// </summary>
		public System.Collections.Generic.List<DataMapperTuple>.Enumerator GetEnumerator ()
		{
			return this.data.GetEnumerator();
		}
		#endregion

		#region List<DataMapperTuple> implementation

		/// <summary>
		/// Lets callers project every row, for example one parsed column per row, without copying
		/// the list first.
		/// </summary>
		public System.Collections.Generic.List<TOutput> ConvertAll<TOutput>(Converter<DataMapperTuple, TOutput> converter)
		{
			return this.data.ConvertAll(converter);
		}
		#endregion
		#endregion
	}

	/// <summary>
	/// One row of a sheet, mapping column name to cell text. Keys are always stored through
	/// ToString, so 5 and "5" name the same column.
	/// </summary>
	public class DataMapperTuple : System.Collections.IEnumerable
	{
		#region Base Code
		private System.Collections.Hashtable _collection;
		private readonly DataMapperList _parent;

		public DataMapperTuple() : this(null) { }

		public DataMapperTuple(DataMapperList parent)
		{
			this._collection = new System.Collections.Hashtable();
			this._parent = parent;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return (System.Collections.IEnumerator) this._collection.GetEnumerator();
		}

		public virtual System.Collections.ICollection Keys
		{
			get { return this._collection.Keys; }
		}
		
		public virtual System.Collections.ICollection Values
		{
			get { return this._collection.Values; }
		}

		public void Add(object key, string value)
		{
			// Hashtable.Add throws on a duplicate column name; use the indexer to overwrite a
			// cell.
			this._collection.Add(key.ToString(), value);
		}

		public object this[object key]
		{
			get {
				// A missing column gives null; cells themselves are always strings, since both Add
				// and the setter store text.
				return this._collection[key.ToString()] as String;
			}
			set {
				// Stores the value's text, so an int 3 is kept as "3"; a null value throws here.
				this._collection[key.ToString()] = value.ToString();
			}
		}

		public System.Collections.IDictionaryEnumerator GetEnumerator()
		{
			return this._collection.GetEnumerator();
		}
		#endregion
	}

	/// <summary>
	/// Bound to the "CooltimeData" sheet, with the same null-safe data getter.
	/// </summary>
	public class CooltimeDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "CooltimeData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}

	/// <summary>
	/// Bound to the "AreaData" sheet, with the same null-safe data getter.
	/// </summary>
	public class AreaDataMapper : DataMapperList {
		public override string dataSheetName {
			get {return "AreaData";}
		}

		// if using custom members
		//  these members must not mapped as field members
		// ex : int my_variable = 1;
		//      public string my_string = "example";

		// override list
		// ex : intList (Using the System.Collections.Generic.List<int>)
		public override System.Collections.Generic.List<DataMapperTuple> data {
			get {
				if(this._data == null)
					this._data = new System.Collections.Generic.List<DataMapperTuple>();

				return this._data;
			}
		}
	}
