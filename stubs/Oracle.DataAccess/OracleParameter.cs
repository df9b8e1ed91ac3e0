// Stand-in for ODP.NET's OracleParameter and OracleParameterCollection (Oracle.DataAccess.Client),
// which cannot be had here. OracleCommand hands the values on to MariaDB by position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleParameter : DbParameter
    {
        public OracleParameter()
        {
        }

        public OracleParameter(string parameterName, object value)
        {
            this.ParameterName = parameterName;
            this.Value = value;
        }

        public override DbType DbType { get; set; }
        /// <summary>
        /// Direction starts as 0 here, which is no ParameterDirection member, whereas ODP.NET's
        /// parameter starts as Input.
        /// </summary>
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        /// <summary>
        /// Does nothing here, whereas ODP.NET's ResetDbType clears a set type so that it is
        /// inferred from Value again.
        /// </summary>
        public override void ResetDbType()
        {
        }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> items = new List<DbParameter>();

        public OracleParameter Add(string parameterName, object value)
        {
            OracleParameter parameter = new OracleParameter(parameterName, value);
            this.items.Add(parameter);
            return parameter;
        }

        public override int Count { get { return this.items.Count; } }
        public override object SyncRoot { get { return ((ICollection)this.items).SyncRoot; } }
        public override int Add(object value) { this.items.Add((DbParameter)value); return this.items.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) this.Add(value); }
        public override void Clear() { this.items.Clear(); }
        public override bool Contains(object value) { return this.items.Contains((DbParameter)value); }
        public override bool Contains(string value) { return this.IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)this.items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return this.items.GetEnumerator(); }
        public override int IndexOf(object value) { return this.items.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return this.items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { this.items.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { this.items.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { this.items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { this.items.RemoveAt(this.IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return this.items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this.items[this.IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { this.items[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this.items[this.IndexOf(parameterName)] = value; }
    }
}
