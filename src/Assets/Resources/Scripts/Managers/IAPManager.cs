/*
 * Sells six consumable diamond packs through Unity IAP. Start registers each Gems id as a
 * consumable and calls UnityPurchasing.Initialize, and the store then calls back OnInitialized or
 * OnInitializeFailed on this listener. Once OnInitialized has stored the controller,
 * OnPurchaseClicked can start a purchase. The store reports the outcome through ProcessPurchase,
 * which credits the DiamondManager on the same GameObject, or through OnPurchaseFailed. Instance
 * is set in Awake so other scripts can reach the manager.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager Instance;

    private IStoreController controller;
    private IExtensionProvider extensions;


    /// <summary>
    /// Looked up in Start on this same GameObject, and ProcessPurchase writes to it, so a
    /// DiamondManager component has to sit beside this one.
    /// </summary>
    private DiamondManager DiamondMngr;
    


    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        DiamondMngr = gameObject.GetComponent<DiamondManager>();    
        


        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
// Call IPurchasingModule.configure() - each platform will do its own stuff here

// To configure the Google app store
builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // Define our Custom Purchasable Product Consumables for Google Play
        builder.AddProduct(Gems.BLUE_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.RED_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.GREEN_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.PINK_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.YELLOW_GEM, ProductType.Consumable);
        builder.AddProduct(Gems.PURPLE_GEM, ProductType.Consumable);




        UnityPurchasing.Initialize(this, builder);
    }

    // Update is called once per frame
    void Update()
    {
    }



    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    /// <summary>
    /// True only after OnInitialized has run; OnInitializeFailed leaves both fields null.
    /// </summary>
    private bool IsInitialized()
    {
        return controller != null && extensions != null;

    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;

        foreach (Product p in controller.products.all)
        {
            Debug.Log(p.metadata.localizedTitle);
            Debug.Log(p.metadata.localizedDescription);
            Debug.Log(p.metadata.localizedPriceString);
        }
    }

    /// <summary>
    /// Reads controller without the IsInitialized check, so it is only usable after OnInitialized.
    /// </summary>
    public Product GetProductWithId(string id)
    {
        return controller.products.WithID(id);
    }

    //[YOU CAN DIRECTLY CALL THIS TO START TO START PURCHASE!]
    public void OnPurchaseClicked(string productId)
    {
        Debug.Log(productId);

        // A click that comes before initialization finishes is dropped and not retried.
        if (!IsInitialized())
        {
            
            return;
        }
        controller.InitiatePurchase(productId);
        
    }


    //AFTER BUYING

    //FAIL
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("purchase failed: " + product.definition);
    }

    //SUCCEED
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {


        // Compares the id ordinally with each Gems constant and credits blue 100, red 300, green
        // 600, pink 900, yellow 1200 or purple 2000 diamonds.
        if (string.Equals(e.purchasedProduct.definition.id, Gems.BLUE_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 100;
        }

        else if (string.Equals(e.purchasedProduct.definition.id, Gems.RED_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 300;
        }

        else if (string.Equals(e.purchasedProduct.definition.id, Gems.GREEN_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 600;
        }

        else if (string.Equals(e.purchasedProduct.definition.id, Gems.PINK_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 900;
        }

        else if (string.Equals(e.purchasedProduct.definition.id, Gems.YELLOW_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 1200;
        }

        else if (string.Equals(e.purchasedProduct.definition.id, Gems.PURPLE_GEM, System.StringComparison.Ordinal))
        {
            DiamondMngr.Diamond += 2000;
        }


        // Complete is returned for every id, including one that matched no branch and credited
        // nothing.
        return PurchaseProcessingResult.Complete;
    }


    
}
