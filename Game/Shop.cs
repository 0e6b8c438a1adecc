/*
 * Spends one of ParamatorA's two currencies. The price is deducted only when the balance covers
 * it, and then the success event fires. Otherwise the failure event fires and the balance is left
 * unchanged.
 */
using UnityEngine;
using UnityEngine.Events;

public class Shop : MonoBehaviour
{
    public ParamatorA paramatorA;
    public UnityEvent onSuccessfulPurchase;
    public UnityEvent onFailedPurchase;

    public void ExchangeMoney(int itemPrice) {
        // An equal balance is allowed: Money 100 with price 100 leaves 0.
        if (paramatorA.Money >= itemPrice) {
            paramatorA.Money-=itemPrice;
            onSuccessfulPurchase.Invoke();
        }else {onFailedPurchase.Invoke();}
    }

    public void ExchangeDungeonMoney(int itemPrice) {
        if (paramatorA.DungeonMoney >= itemPrice) {
            paramatorA.DungeonMoney-=itemPrice;
            onSuccessfulPurchase.Invoke();
        }else {onFailedPurchase.Invoke();}
    }

}
