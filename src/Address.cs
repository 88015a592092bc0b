/*
 * Holds one IP address as a string, set through setIpAddress.
 */
using System;

class Address
{
    string _ipAddress;

    public void setIpAddress(String ipAddress)
    {
        _ipAddress = ipAddress;
    }
}
