/*
 * Declares no members of its own; all behaviour comes from UIPopUp.
 */
using UnityEngine;

public class UIPopUpSpc2 : UIPopUp
{

}
