/*
 * A bindable list of Address items that its constructor leaves empty.
 */
using System.ComponentModel;
using System.Reflection;

[DefaultMember("Item")]
class AddressDataSource : BindingList<Address>
{
    public AddressDataSource()
    {
    }
}
