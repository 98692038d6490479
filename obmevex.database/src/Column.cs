/*
 * Declares an attribute for properties that carries column mapping settings as named arguments.
 * Each setting is a plain read/write property with no validation or other logic. Two pairs of
 * properties are aliases over a single field, so setting one member of a pair changes what both
 * return. Any setting left out of an attribute usage keeps its type default: false for bools, 0
 * for ints and null for strings and arrays.
 */
using System;

namespace obmevex.database
{
    /// <summary>
    /// Inherited = true lets the attribute be found through overrides of the property when
    /// inheritance is requested. AllowMultiple is left at its default of false, so a property can
    /// carry at most one Column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class Column : System.Attribute
    {
        /// <summary>
        /// Both ColumnName and Name read and write this field.
        /// </summary>
        private string _ColumnName;
        private bool _IsIgnore;
        /// <summary>
        /// Both IsPrimaryKey and IsPrimary read and write this field.
        /// </summary>
        private bool _IsPrimaryKey;
        private bool _IsIdentity;
        private string _MappingKeys;
        private string _ColumnDescription;
        /// <summary>
        /// An unset Length reads as 0, the same value as an explicit Length = 0, so the two cases
        /// cannot be told apart from this attribute.
        /// </summary>
        private int _Length;
        private bool _IsNullable;
        private string _OldColumnName;
        private string _ColumnDataType;
        private int _DecimalDigits;
        private string _OracleSequenceName;
        private bool _IsOnlyIgnoreInsert;
        private bool _IsOnlyIgnoreUpdate;
        private bool _IsEnableUpdateVersionValidation;
        private bool _IsTranscoding;
        private bool _NoSerialize;
        private string _SerializeDateTimeFormat;
        private bool _IsJson;
        private string _DefaultValue;
        /// <summary>
        /// Stays null unless a string[] is given in the attribute usage.
        /// </summary>
        private string[] _IndexGroupNameList;
        private bool _IsArray;

        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }
        /// <summary>
        /// Alias of ColumnName. For example, [Column(Name = "a")] makes ColumnName also return "a".
        /// </summary>
        public string Name
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }
        public bool IsIgnore
        {
            get { return _IsIgnore; }
            set { _IsIgnore = value; }
        }

        public bool IsPrimaryKey
        {
            get { return _IsPrimaryKey; }
            set { _IsPrimaryKey = value; }
        }
        /// <summary>
        /// Alias of IsPrimaryKey. Setting either one to true makes both return true.
        /// </summary>
        public bool IsPrimary
        {
            get { return _IsPrimaryKey; }
            set { _IsPrimaryKey = value; }
        }

        public bool IsIdentity
        {
            get { return _IsIdentity; }
            set { _IsIdentity = value; }
        }

        public string MappingKeys
        {
            get { return _MappingKeys; }
            set { _MappingKeys = value; }
        }
        public string ColumnDescription
        {
            get { return _ColumnDescription; }
            set { _ColumnDescription = value; }
        }
        public int Length
        {
            get { return _Length; }
            set { _Length = value; }
        }
        public bool IsNullable
        {
            get { return _IsNullable; }
            set { _IsNullable = value; }
        }
        public string OldColumnName
        {
            get { return _OldColumnName; }
            set { _OldColumnName = value; }
        }

        public string ColumnDataType
        {
            get { return _ColumnDataType; }
            set { _ColumnDataType = value; }
        }
        public int DecimalDigits
        {
            get { return _DecimalDigits; }
            set { _DecimalDigits = value; }
        }
        public string OracleSequenceName
        {
            get { return _OracleSequenceName; }
            set { _OracleSequenceName = value; }
        }
        public bool IsOnlyIgnoreInsert
        {
            get { return _IsOnlyIgnoreInsert; }
            set { _IsOnlyIgnoreInsert = value; }
        }
        public bool IsOnlyIgnoreUpdate
        {
            get { return _IsOnlyIgnoreUpdate; }
            set { _IsOnlyIgnoreUpdate = value; }
        }
        public bool IsEnableUpdateVersionValidation
        {
            get { return _IsEnableUpdateVersionValidation; }
            set { _IsEnableUpdateVersionValidation = value; }
        }
        public bool IsTranscoding
        {
            get { return _IsTranscoding; }
            set { _IsTranscoding = value; }
        }
        public bool NoSerialize
        {
            get { return this._NoSerialize; }
            set { this._NoSerialize = value; }
        }
        public string SerializeDateTimeFormat
        {
            get { return this._SerializeDateTimeFormat; }
            set { this._SerializeDateTimeFormat = value; }
        }
        public bool IsJson
        {
            get { return this._IsJson; }
            set { this._IsJson = value; }
        }
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        /// <summary>
        /// The getter returns the stored array itself, not a copy. Changes to its elements are
        /// therefore seen by every later read on the same attribute instance.
        /// </summary>
        public string[] IndexGroupNameList
        {
            get { return _IndexGroupNameList; }
            set { _IndexGroupNameList = value; }
        }
        /// <summary>
        /// Unlike the other settings, this one has no explicit backing field. It still reads as
        /// null when it is not set.
        /// </summary>
        public string[] UniqueGroupNameList { get; set; }

        public bool IsArray
        {
            get { return _IsArray; }
            set { _IsArray = value; }
        }
    }
}
