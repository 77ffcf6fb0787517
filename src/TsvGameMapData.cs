/*
 * Scans the loaded rows of a map sheet for blocks. A block opens with a first cell starting with
 * "<map" and closes with the matching "</code>" cell. Each block's code and its opening and
 * closing row numbers go into MapEntryList. SetupMapEntryList must run after the rows are loaded
 * into m_data. FindMapEntry only searches the entries built by the last scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//------------------------------
// table of game map data.
//------------------------------
public class TsvGameMapData : TsvTbl<TsvGameMapDataRecord> 
{
    //--inner params--
    private List<MapEntry> m_MapEntryList;

    //--constructor--
    public TsvGameMapData():base()
    {
        m_filename = "game/csvdata/MapData";   
        m_rowheadder = -1;
        m_MapEntryList = new List<MapEntry>();
    }
    public List<MapEntry> MapEntryList
    {
        get
        {
             return m_MapEntryList;
        }
    }
    //--public methods--
    public void SetupMapEntryList()
    {
        // Clearing first lets repeated calls rebuild the list instead of appending duplicate
        // entries.
        m_MapEntryList.Clear();

        bool onflag = false;    

        string mapCode = null;
        string endTag = null;
        int    topRowIndex = 0;

        // A block still open when the rows run out adds no entry.
        for(int i=0; i<m_numrow; ++i)
        {
            string[] cells = m_data[i].m_Cells;
            if(cells==null) continue;   
			if(cells[0]==null) continue;   
			if(cells[0].Length==0) continue;   

            // While no block is open, only an opening cell is looked for. Once a block is open,
            // only its exact end tag counts, so other opening cells inside the block are ignored.
            // Example: "<map01>" gives the code "map01" and the end tag "</map01>".
            if(onflag==false)
            {
    			if(cells[0].StartsWith("<map", StringComparison.Ordinal) == false) continue;
                mapCode = cells[0];
                mapCode = mapCode.Replace("<","");
                mapCode = mapCode.Replace(">","");
                endTag = "</"+mapCode+">";
                topRowIndex = i;
                onflag = true;
            }
            else
            {
    			if(cells[0].Equals(endTag) == false) continue;
                MapEntry mapEntry = new MapEntry();
                mapEntry.MapCode = mapCode;
                mapEntry.TopRowIndex = topRowIndex;
                mapEntry.EndRowIndex = i;
                m_MapEntryList.Add(mapEntry);

                //--reset flag--
                onflag = false;
            }
        }
        DebugCommon.Log("TsvGameMapData.SetupMapEntryList finish. entrynum="+m_MapEntryList.Count);
    }

    /// <summary>
    /// Returns the first entry whose code matches exactly. It logs an error and returns null when
    /// the argument is null or no entry matches.
    /// </summary>
    public    MapEntry FindMapEntry(string _MapCode)
    {
        if(_MapCode==null)
        {
            DebugCommon.LogError("TsvGameMapData.FindMapEntry error. argment null");
            return null;
        }

        foreach(MapEntry mapEntry in m_MapEntryList)
        {
            if(_MapCode.Equals(mapEntry.MapCode)==false) continue;

            return mapEntry; 
        }
        DebugCommon.LogError("TsvGameMapData.FindMapEntry error. cannot find "+_MapCode);
        return null;
    }

    //--local class--
    public class MapEntry
    {
        public string MapCode { get; set; }    
        /// <summary>
        /// TopRowIndex and EndRowIndex are the rows that hold the opening and closing tag cells
        /// themselves.
        /// </summary>
        public int    TopRowIndex { get; set; }
        public int    EndRowIndex { get; set; }
    }
}
