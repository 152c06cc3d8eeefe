/*
 * Inspector context-menu commands that post form data over HTTP from coroutines. One posts the
 * current save as JSON with a description; another posts a request built from fields set in the
 * inspector. Each logs the error or a success message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class tester : MonoBehaviour
{
    [ContextMenu("DownloadDataFrom")]
    public void DownloadDataFrom()
    {
        StartCoroutine(Download());
    }
    IEnumerator Download()
    {
        yield return new WaitForEndOfFrame();
    }
    [ContextMenu("UploadDataTo")]
    public void UploadDataTo()
    {
        StartCoroutine(UploadTestData());
    }
    public WWWFormBuilder wwwFormForTest;

    //===================
    public string url = "http://upload.example/test/test.json";
    public string fileName = "test";
    public string descriptionOfSave = " MY BIG PROBLEM";

    [ContextMenu("UploadCurrentSaves")]
    public void UploadCurrentSaves()
    {
        StartCoroutine(ProgrammUploadCurrentSaves());
    }

    IEnumerator ProgrammUploadCurrentSaves()
    {
        WWWForm form = new WWWForm();
        form.AddField("name", fileName);
        // The data field joins the description, a fixed marker and the whole save JSON into one
        // value.
        form.AddField("data", descriptionOfSave + " ==== SAVE AS JSON:" + UserSaves.instance.GetSavedDataAsJsonString());

        using UnityWebRequest www = UnityWebRequest.Post(url, form);
        // The using declaration disposes the request when the coroutine finishes, after this yield
        // resumes.
        yield return www.SendWebRequest();

        // Either error flag logs the error text; success logs only a fixed message and never reads
        // the response body.
        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Uploaded");
        }
    }

    IEnumerator UploadTestData()
    {
        using UnityWebRequest www = wwwFormForTest.CreateRequest();
        // The request returned by CreateRequest is owned and disposed by this coroutine.
        yield return www.SendWebRequest();

        if (www.isHttpError || www.isNetworkError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("Uploaded");
        }
    }
    /// <summary>
    /// Serializable so the URL and the fields can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public struct WWWFormBuilder
    {
        public string url;
        public FieldOfRequest[] fields;
        /// <summary>
        /// Adds every configured name and value pair to a form posted to url; the caller must send
        /// the returned request and dispose of it.
        /// </summary>
        public UnityWebRequest CreateRequest()
        {
            WWWForm form = new WWWForm();
            for (int i = 0; i < fields.Length; i++)
            {
                form.AddField(fields[i].name, fields[i].value);
            }
            UnityWebRequest request = UnityWebRequest.Post(url, form);

            return request;
        }
    }
    [System.Serializable]
    public struct FieldOfRequest
    {
        public string name;
        public string value;
    }
}
