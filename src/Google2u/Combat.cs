/*
 * Holds one table of CombatRow entries as a single shared instance and returns rows by id or by
 * name. A name is turned into a rowIds value through m_lookUpTable, and that value, cast to int,
 * is used directly as the index into Rows, so each id must match its row's position.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Google2u
{
	public sealed partial class Combat : IGoogle2uDB 
	{
		Dictionary<string, rowIds> m_lookUpTable;
		public List<CombatRow> Rows;

		public static Combat Instance { get { return NestedCombat.instance; } }

		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow _Row = null;
			_Row = Rows[(int)m_lookUpTable[in_RowString]];
			return _Row;
		}
		
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow _Row = null;
			try
			{
				_Row = Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException _e)
			{
				Debug.LogError(in_RowID + " not found: " + _e.Message);
			}
			return _Row;
		}

		public CombatRow GetRow(rowIds in_RowID)
		{
			CombatRow _Row = null;
			try
			{
				_Row = Rows[(int)in_RowID];
			}
			catch(KeyNotFoundException _e)
			{
				Debug.LogError(in_RowID + " not found: " + _e.Message);
			}
			return _Row;
		}
		public CombatRow GetRow(string in_RowString)
		{
			CombatRow _Row = null;
			// Throws when the name is not a key of m_lookUpTable; HasRow or GetSafeRow avoid that.
			_Row = Rows[(int)m_lookUpTable[in_RowString]];
			return _Row;
		}
		// same as GetRow, but no exception - returns null for no entry
		public CombatRow GetSafeRow(string in_RowString)
		{
			CombatRow _Row = null;
			try
			{
				_Row = Rows[(int)m_lookUpTable[in_RowString]];
			}
			catch (Exception)
			{
			}
			return _Row;
		}
		public bool HasRow(string in_RowString)
		{
			return m_lookUpTable.ContainsKey(in_RowString);
		}
		class NestedCombat
		{
			/// <summary>
			/// The empty static constructor delays creating instance until Instance is first read.
			/// </summary>
			static NestedCombat() { }
			// ReSharper disable once EmptyConstructor
			public NestedCombat() { }

			internal static readonly Combat instance = new Combat();
		}
	}
}
