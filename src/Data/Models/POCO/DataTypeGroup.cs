using System;
using System.Collections.Generic;

namespace ClientCMS.Data.Models.POCO
{
    /// <summary>
    /// A named group of data types, as shown in the section type editor's pick list.
    /// </summary>
    public class DataTypeGroup
    {
        public DataTypeGroup()
        {
            DataTypes = new List<DataType>();
        }

        public int Id { get; set; }
        public string GroupName { get; set; }
        public DateTime? DeletedAt { get; set; }
        public ICollection<DataType> DataTypes { get; set; }
    }
}
