/*
 * A MonoBehaviour that declares no members of its own.
 */
using UnityEngine;
using gprotocol;
using ProtoBuf;

public class SavefileUploadOrDownload : MonoBehaviour
{	
	
}	
