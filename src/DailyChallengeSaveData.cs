/*
 * Holds daily challenge progress in a DailyChallengeSaveRecord: an event-clear list, two companion
 * lists, a ten-slot ball list and several counters. Its accessors check indexes against the end of
 * each list. OnClear zeroes the record and then refills each list to a fixed length. OnSerialize
 * writes the fields in a fixed order and appends a checksum computed from the record.
 * OnDeserialize reads them back in the same order and resets everything when the version or
 * checksum does not match.
 */
using UnityEngine;
using System;

[Serializable]
public class DailyChallengeSaveData : SaveDataBase {

	// ローカルセーブ
	[SerializeField]
	DailyChallengeSaveRecord m_Record;

	/// <summary>
	/// NUM is 4 and sets how many Event_clear slots OnClear creates: one for NONE and one for each
	/// of the three events.
	/// </summary>
	[System.Serializable]
	public enum EVENT{
		NONE = 0,
		CASU_EVD_01 = 1,
		CASU_EVD_02,
		CASU_EVD_03,
		NUM
	}

	//-------------------------------------------------------------------------
	public override void OnInit() {

		m_Record = new DailyChallengeSaveRecord();
		m_Record.Init();

	}

	public override void OnClear() {

		m_Record.Clear();

		// These refills run after m_Record.Clear has emptied the lists, giving 4, 23, 5 and 10
		// zero entries.
		Event_clearClear();
		Nakama_numClear();
		Nakama_lineClear();
		Seishun_ballClear();

	}

	public override void OnSerialize() {

		StoreInt(m_Record.Version);
		StoreInt(m_Record.Daily_comp);
		StoreListInt(m_Record.Event_clear);
		StoreListInt(m_Record.Nakama_num);
		StoreListInt(m_Record.Nakama_line);
		StoreListInt(m_Record.Seishun_ball);
		StoreInt(m_Record.Gold);
		StoreInt(m_Record.Collection);
		StoreInt(m_Record.Avatar_Change);
		// The checksum is recomputed from the current values right before writing, so the stored
		// SecurityCode matches the values written before it.
		m_Record.SecurityCode = m_Record.All_Num();
		StoreInt(m_Record.SecurityCode);

	}

	public override void OnDeserialize(byte[] byteArr) {

		// Must follow the order of OnSerialize, field for field.
		LoadInt(byteArr, out m_Record.Version);
		LoadInt(byteArr, out m_Record.Daily_comp);
		LoadListInt(byteArr, ref m_Record.Event_clear);
		LoadListInt(byteArr, ref m_Record.Nakama_num);
		LoadListInt(byteArr, ref m_Record.Nakama_line);
		LoadListInt(byteArr, ref m_Record.Seishun_ball);
		LoadInt(byteArr, out m_Record.Gold);
		LoadInt(byteArr, out m_Record.Collection);
		LoadInt(byteArr, out m_Record.Avatar_Change);
		LoadInt(byteArr, out m_Record.SecurityCode);

		// バージョン、セキュリティコードチェック
		if(!m_Record.IsVersionMatch() || !m_Record.IsSecurityCodeMatch()) {
			DebugCommon.LogWarning("DailyChallengeSaveData:Version or SecurityCode mismatch! -> save data drop & remake.");
			Clear();
		}

	}
	public int Version {
		get { return m_Record.Version; }
		set { m_Record.Version = value; }
	}
	public bool IsVersionMatch() {
		return m_Record.IsVersionMatch();
	}

	//----------------
	public int Daily_comp {
		get { return m_Record.Daily_comp; }
		set { m_Record.Daily_comp = value; }
	}

	//----------------
	public void Event_clearClear()
	{
		m_Record.Event_clear.Clear();
		for(int i = 0; i < (int)(EVENT.NUM); i++)Event_clearAdd(0);
	}

	public void Event_clearAdd(int value)
	{
		m_Record.Event_clear.Add(value);
	}

	public int Event_clearNum()
	{
		return m_Record.Event_clear.Count;
	}

	public int Event_clearSet(int index, int value)
	{
		// Returns 0 both for an index past the end and when 0 is set, so the result can't tell
		// them apart.
		if(index >= Event_clearNum())return 0;
		return m_Record.Event_clear[index] = value;
	}

	public int Event_clearGet(int index)
	{
		if(index >= Event_clearNum())return 0;
		return m_Record.Event_clear[index];
	}

	public int Event_clearAll()
	{
		// Gives the fixed slot count 4, not the current list length.
		return (int)(EVENT.NUM);
	}

	//----------------
	public void Nakama_numClear()
	{
		m_Record.Nakama_num.Clear();
		for(int i = 0; i < 23; i++)Nakama_numAdd(0);
	}

	public void Nakama_numAdd(int value)
	{
		m_Record.Nakama_num.Add(value);
	}

	public int Nakama_numNum()
	{
		return m_Record.Nakama_num.Count;
	}

	public int Nakama_numPlus(int index, int value)
	{
		if(index >= Nakama_numNum())return 0;
		// Adds to the slot and returns the new total. For example, a slot at 2 plus 3 returns 5.
		return m_Record.Nakama_num[index] += value;
	}

	public int Nakama_numGet(int index)
	{
		if(index >= Nakama_numNum())return 0;
		return m_Record.Nakama_num[index];
	}

	//仲間の総数
	public int Nakama_NumGet_All()
	{
		int num = 0;
		// Sums every slot through Nakama_numGet. After OnClear that is 23 zeros, giving 0.
		for(int i = 0; i < Nakama_numNum(); ++i){
			num += Nakama_numGet(i);
		}
		return num;
	}

	//----------------
	int NAKAMA_LINE_All = 5;
	public void Nakama_lineClear()
	{
		m_Record.Nakama_line.Clear();
		for(int i = 0; i < NAKAMA_LINE_All; i++)Nakama_lineAdd(0);
	}

	public void Nakama_lineAdd(int value)
	{
		m_Record.Nakama_line.Add(value);
	}

	public int Nakama_lineNum()
	{
		return m_Record.Nakama_line.Count;
	}

	public int Nakama_lineSet(int index, int value)
	{
		if(index >= Nakama_lineNum())return 0;
		return m_Record.Nakama_line[index] = value;
	}

	public int Nakama_lineGet(int index)
	{
		if(index >= Nakama_lineNum())return 0;
		return m_Record.Nakama_line[index];
	}

	public int Nakama_lineAll()
	{
		return NAKAMA_LINE_All;
	}

	//----------------
	public void Seishun_ballClear()
	{
		m_Record.Seishun_ball.Clear();
		for(int i = 0; i < 10; i++)Seishun_ballAdd(0);
	}

	public void Seishun_ballAdd(int value)
	{
		m_Record.Seishun_ball.Add(value);
	}

	public int Seishun_ballNum()
	{
		return m_Record.Seishun_ball.Count;
	}

	public int Seishun_ballPlus(int index, int value)
	{
		if(index >= Seishun_ballNum())return 0;
		return m_Record.Seishun_ball[index] += value;
	}

	public int Seishun_ballGet(int index)
	{
		if(index >= Seishun_ballNum())return 0;
		return m_Record.Seishun_ball[index];
	}

	public int SB_Get()
	{
		int num = 0;
		for(int i = 0; i < Seishun_ballNum(); ++i){
			// Slot 9 is left out here and read on its own by SB_Puty_Get. With all ten slots at 1,
			// SB_Get gives 9 and SB_Puty_Get gives 1.
			if(i == 9)continue;
			num += Seishun_ballGet(i);
		}
		return num;
	}

	public int SB_Puty_Get()
	{
		// Gives 0 if the list has fewer than 10 entries.
		return Seishun_ballGet(9);
	}

	//----------------
	public int Gold {
		get { return m_Record.Gold; }
		set { m_Record.Gold = value; }
	}

	//----------------
	public int Collection {
		get { return m_Record.Collection; }
		set { m_Record.Collection = value; }
	}

	//----------------
	public int Avatar_Change {
		get { return m_Record.Avatar_Change; }
		set { m_Record.Avatar_Change = value; }
	}

	//----------------
	public int SecurityCode {
		get { return m_Record.SecurityCode; }
		set { m_Record.SecurityCode = value; }
	}

	//-------------------------------------------------------------------------
}
