namespace WebTools {
    
    
    public partial class Default {
    }
}
