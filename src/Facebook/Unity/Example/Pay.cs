/*
 * Draws a product text field and a "Call Pay" button with the MenuBase helpers. A press sends the
 * typed product to FB.Canvas.Pay with the action "purchaseitem" and a quantity of 1, and the
 * response goes to HandleResult.
 */
using System;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class Pay : MenuBase
    {
        private string payProduct = String.Empty;
        protected override void GetGui()
        {
            
            this.LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                               
                    this.CallFBPay();
            }
            
            GUILayout.Space(10);
        }

       private void CallFBPay(){
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult); 
        }
        
    }
}
