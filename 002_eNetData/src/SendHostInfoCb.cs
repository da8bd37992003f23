/*
 * Callback taking a failure message plus host name, battle key and hero data.
 */
using UnityEngine;

public delegate void SendHostInfoCb(string failMsg, string hostName, string battleKey, string heroDataString);
