using System;

namespace Evmeno.DB.TableImporter
{
    /// <summary>
    /// One row of a table. Each row type declares its own Key column.
    /// </summary>
    [Serializable]
    public class Data_C
    {
        /// <summary>
        /// Run by the table for each row when it initialises.
        /// </summary>
        public void Init_Func() => Init_Project_Func();

        protected virtual void Init_Project_Func() { }
    }
}
