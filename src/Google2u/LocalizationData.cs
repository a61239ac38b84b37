/*
 * Holds localization rows in one shared instance and finds them either by a rowIds value, cast to
 * an index into Rows, or by a string name that m_lookUpTable maps to a rowIds. String lookups go
 * through the dictionary first and then index Rows, so both must be filled and agree before any
 * lookup. GetSafeRow tries fallback names and returns null instead of throwing.
 */
namespace Google2u
{ 
    using System;
    using System.Collections.Generic;

    public sealed partial class LocalizationData : IGoogle2uDB
    {
        /// <summary>
        /// The nested class's static constructor keeps the instance from being created until
        /// Instance is first read.
        /// </summary>
        private class NestedLocalizationData
        {
            static NestedLocalizationData() { }
            internal static readonly LocalizationData instance = new  LocalizationData();
        }
    
    
        public static LocalizationData Instance
        {
            get
            {
                return NestedLocalizationData.instance;
            }
        }
        
        
        /// <summary>
        /// Maps a row name to its rowIds, whose numeric value is the row's position in Rows.
        /// </summary>
        private Dictionary<string, rowIds> m_lookUpTable;
        public List<LocalizationDataRow> Rows;
    
    
        public IGoogle2uRow GetGenRow(string in_RowString)
        {
            IGoogle2uRow row = null;
            // A name absent from m_lookUpTable throws KeyNotFoundException here, with no catch.
            row = Rows[(int)m_lookUpTable[in_RowString]];
            return row;
        }
        
        public IGoogle2uRow GetGenRow(rowIds in_RowID)
        {
            IGoogle2uRow row = null;
            
            try  
            {  
                row = Rows[(int)in_RowID];
            }
            catch (System.Collections.Generic.KeyNotFoundException ex)  
            {  
                UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
            }

            return row;
        }
        
        public LocalizationDataRow GetRow (rowIds in_RowID) 
        {
            LocalizationDataRow row = null;
            
            try  
            {  
                row = Rows[(int)in_RowID];
            }
            catch (System.Collections.Generic.KeyNotFoundException ex)  
            {  
                UnityEngine.Debug.LogError(in_RowID + " not found: " + ex.Message);
            }
           
            return row;
        }
        
        
        public LocalizationDataRow GetRow(string in_RowString)
        {
            LocalizationDataRow row = null;
            row = Rows[(int)m_lookUpTable[in_RowString]];
            return row;
        }

        public LocalizationDataRow GetSafeRow(string in_RowString)
        {
            LocalizationDataRow row = null;
            
            try
            {
                row = Rows[(int)m_lookUpTable[in_RowString]];
            }
            catch (Exception)
            {
                // Fallback order: for "Title" this tries "Title", then "Title_PC", then
                // "Title_All_Platforms"; if all three fail, row stays null.
                try
                {
                    row = Rows[(int)m_lookUpTable[in_RowString + "_PC"]];
                }
                catch (Exception)
                {
                    try 
                    {
                        row = Rows[(int)m_lookUpTable[in_RowString + "_All_Platforms"]];
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return row;
        }
        
        public bool HasRow(string in_RowString)
        {
            // Checks only the exact name, so it can return false for a name GetSafeRow still
            // resolves through a suffix.
            return m_lookUpTable.ContainsKey(in_RowString);
        }
    }
}
