/*
 * Reverses a refunded purchase by Android product ID. It scans every MoneyIAP in every bank, and
 * for each match it subtracts the amount from premium cash or from credits, as its Spacebucks flag
 * says, then queues a notice. It is static through the instance stored by Awake.
 */
using UnityEngine;

public class RefundManager : MonoBehaviour {

	public NeoShopBank[] banks;

	private static RefundManager Local;

	void Awake(){
	
		Local = this;
	}

	public static void HandleRefund(string productID){

		for(int i = 0; i < Local.banks.Length; i++){

			for(int j = 0; j < Local.banks[i].MoneyIAPs.Length; j ++){

				MoneyIAP iap = Local.banks[i].MoneyIAPs[j];

				if(iap.AndroidProductID == productID){

					if(iap.Spacebucks){
						MoneySyncer.AddEarnedSpacebucks(-iap.amount);
						GUIAccess.PremiumCash -= iap.amount;
					}
					else{
						MoneySyncer.AddEarnedCredits(-iap.amount);
						GUIAccess.SpaceDollars -= iap.amount;
					}

					EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Your purchase of " + iap.Name + " was refunded.");
				}
			}
		}
	}
}
