/*
 * Submits an area ID and score to game_ranking.php and reads back a ranking list and the player's
 * own entry. Connect stores four strings that SetPost sends, then calls Post. GetReturnData
 * requires both Ranking_info and Personal_info, then fills RankingRecord and PersonalRecord using
 * one of two mappings chosen by PackageInfo.IsModern. The second Connect overload sends "0" for
 * the account and token.
 */
using UnityEngine;
using System.Collections;

public class NWGameRanking : NetWorkBase
{
    /// <summary>
    /// One row of the ranking list; values stay as the reply's strings.
    /// </summary>
    [System.Serializable]
    public class Ranking_info_record
    {
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string AreaID { get; set; }
        public string AreaScore { get; set; }
        public string TransFlag { get; set; }
        public string AvatarHead { get; set; }
        public string AvatarTop { get; set; }
        public string AvatarBottom { get; set; }
    }
    /// <summary>
    /// The player's own entry, with the same fields as Ranking_info_record plus Rank.
    /// </summary>
    [System.Serializable]
    public class Personal_info_record
    {
        public string Rank { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Picture { get; set; }
        public string AreaID { get; set; }
        public string AreaScore { get; set; }
        public string TransFlag { get; set; }
        public string AvatarHead { get; set; }
        public string AvatarTop { get; set; }
        public string AvatarBottom { get; set; }
    }
    [System.Serializable]
    public class Respons
    {
        public System.Collections.Generic.List<Ranking_info_record> RankingRecord = new System.Collections.Generic.List<Ranking_info_record>();
        public System.Collections.Generic.List<Personal_info_record> PersonalRecord = new System.Collections.Generic.List<Personal_info_record>();
    }
    /// <summary>
    /// Only appended to, so repeated replies add to the lists already there.
    /// </summary>
    [SerializeField]
    private Respons m_Respons = new Respons();

    /// <summary>
    /// Returns the live m_Respons object, not a copy.
    /// </summary>
    public Respons GetRespons { get { return m_Respons; } }

    private string m_ArgFBAccount;
    private string m_ArgAccessToken;
    /// <summary>
    /// Kept as strings because SetPost sends them as text; Connect converts the int area ID and
    /// score.
    /// </summary>
    private string m_ArgAreaID;
    private string m_ArgAreaScore;

    public NWGameRanking()
    {

    }

    public override void SetRequestAPI()
    {
        //通信先URI
        m_RequestAPI = "game_ranking.php";
    }

    public override void SetPost()
    {
        //フォームに送信する値をセット
        m_Form.AddField("sel_fb_account", m_ArgFBAccount);
        m_Form.AddField("sel_access_token", m_ArgAccessToken);
        m_Form.AddField("sel_areaid", m_ArgAreaID);
        m_Form.AddField("sel_areascore", m_ArgAreaScore);
    }

    public override void GetReturnData()
    {
        base.GetReturnData();

        //ランキング情報を取得
        if (!m_MsgData.ContainsKey("Ranking_info") || !m_MsgData.ContainsKey("Personal_info"))
        {
            m_ErrorStatus = NetWorkError.ErrorStatus.PARAMNONE;
            return;
        }

        // When IsModern("1.1.4") is true, rows are mapped without picture and trans_flag, so
        // Picture and TransFlag stay null. Otherwise those two keys are read as well.
        if (global::PackageInfo.IsModern("1.1.4"))
        {
            System.Collections.IList rankingrecordList = (System.Collections.IList)m_MsgData["Ranking_info"];
            foreach (System.Collections.IDictionary rankingrecord in rankingrecordList)
            {
                // The three Avatar fields come from avatar_head, avatar_top and avatar_bottom.
                m_Respons.RankingRecord.Add
                (
                    new Ranking_info_record()
                    {
                        UserID = rankingrecord["user_id"].ToString(),
                        Name = rankingrecord["name"].ToString(),
                        AreaID = rankingrecord["area_id"].ToString(),
                        AreaScore = rankingrecord["area_score"].ToString(),
                        AvatarHead = rankingrecord["avatar_head"].ToString(),
                        AvatarTop = rankingrecord["avatar_top"].ToString(),
                        AvatarBottom = rankingrecord["avatar_bottom"].ToString()
                    }
                );
            }
            // Personal rows add Rank from rank; otherwise the mapping matches the ranking rows of
            // the same branch.
            System.Collections.IList personalrecordList = (System.Collections.IList)m_MsgData["Personal_info"];
            foreach (System.Collections.IDictionary personalrecord in personalrecordList)
            {
                m_Respons.PersonalRecord.Add
                (
                    new Personal_info_record()
                    {
                        Rank = personalrecord["rank"].ToString(),
                        UserID = personalrecord["user_id"].ToString(),
                        Name = personalrecord["name"].ToString(),
                        AreaID = personalrecord["area_id"].ToString(),
                        AreaScore = personalrecord["area_score"].ToString(),
                        AvatarHead = personalrecord["avatar_head"].ToString(),
                        AvatarTop = personalrecord["avatar_top"].ToString(),
                        AvatarBottom = personalrecord["avatar_bottom"].ToString()
                    }
                );
            }

        }
        else
        {

            // This branch reads every key the other branch reads, plus picture and trans_flag for
            // each row.
            System.Collections.IList rankingrecordList = (System.Collections.IList)m_MsgData["Ranking_info"];
            foreach (System.Collections.IDictionary rankingrecord in rankingrecordList)
            {
                m_Respons.RankingRecord.Add
                (
                    new Ranking_info_record()
                    {
                        UserID = rankingrecord["user_id"].ToString(),
                        Name = rankingrecord["name"].ToString(),
                        Picture = rankingrecord["picture"].ToString(),
                        AreaID = rankingrecord["area_id"].ToString(),
                        AreaScore = rankingrecord["area_score"].ToString(),
                        TransFlag = rankingrecord["trans_flag"].ToString(),
                        AvatarHead = rankingrecord["avatar_head"].ToString(),
                        AvatarTop = rankingrecord["avatar_top"].ToString(),
                        AvatarBottom = rankingrecord["avatar_bottom"].ToString()
                    }
                );
            }
            System.Collections.IList personalrecordList = (System.Collections.IList)m_MsgData["Personal_info"];
            foreach (System.Collections.IDictionary personalrecord in personalrecordList)
            {
                m_Respons.PersonalRecord.Add
                (
                    new Personal_info_record()
                    {
                        Rank = personalrecord["rank"].ToString(),
                        UserID = personalrecord["user_id"].ToString(),
                        Name = personalrecord["name"].ToString(),
                        Picture = personalrecord["picture"].ToString(),
                        AreaID = personalrecord["area_id"].ToString(),
                        AreaScore = personalrecord["area_score"].ToString(),
                        TransFlag = personalrecord["trans_flag"].ToString(),
                        AvatarHead = personalrecord["avatar_head"].ToString(),
                        AvatarTop = personalrecord["avatar_top"].ToString(),
                        AvatarBottom = personalrecord["avatar_bottom"].ToString()
                    }
                );
            }
        }
    }

    /// <summary>
    /// Converts the area ID and score to decimal text before Post: 3 and 1250 become "3" and
    /// "1250".
    /// </summary>
    public NWGameRanking Connect(string _fbAccount, string _fbToken, int _areaID, int _areaScore)
    {
        m_ArgFBAccount = _fbAccount;
        m_ArgAccessToken = _fbToken;
        m_ArgAreaID = _areaID.ToString();
        m_ArgAreaScore = _areaScore.ToString();

        Post();

        return this;
    }
    /// <summary>
    /// Same as the overload above, but sends "0" for both sel_fb_account and sel_access_token.
    /// </summary>
    public NWGameRanking Connect(int _areaID, int _areaScore)
    {
        m_ArgFBAccount = "0";
        m_ArgAccessToken = "0";
        m_ArgAreaID = _areaID.ToString();
        m_ArgAreaScore = _areaScore.ToString();

        Post();

        return this;
    }
}
