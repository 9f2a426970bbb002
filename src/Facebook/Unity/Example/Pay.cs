/*
 * Draws a product text field and a "Call Pay" button. Pressing it calls FB.Canvas.Pay with the
 * typed product, the "purchaseitem" action and 1 as the quantity argument. It leaves the optional
 * arguments null and passes the response to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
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
