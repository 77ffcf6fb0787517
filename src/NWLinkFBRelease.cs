/*
 * Posts an empty request to the link release endpoint through Connect; the reply gets only the
 * base handling.
 */
using UnityEngine;

public class NWLinkFBRelease : NetWorkBase
{
   

    public override void SetRequestAPI()
    {
        m_RequestAPI = "link_fb_release.php";
    }

    public override void SetPost()
    {
    }

    public override void GetReturnData()
    {
        base.GetReturnData();
    }

    public NWLinkFBRelease Connect()
    {
        Post();
        return this;
    }
}
