/*
 * Routes external-tools responses through the base Process and then by command code, but no code,
 * including InformToken and SetToken, triggers any further handling here.
 */
using System;
using System.Collections.Generic;

using Constants.Networks;


public class ExternalToolsProtocol : ProtocolBase
{
	public ExternalToolsProtocol()
	{
	}
		
	
	public override void Process(Dictionary<string, object> receivedData)
	{
		base.Process(receivedData);

		Constants.Networks.Protocols.ExternalTools command = (Constants.Networks.Protocols.ExternalTools)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		
		switch(command)
		{
		case Constants.Networks.Protocols.ExternalTools.InformToken:
			break;
			
		case Constants.Networks.Protocols.ExternalTools.SetToken:
			break;
			
		default:
			break;
		}
	}	
}
