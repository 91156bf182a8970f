/// <summary>
/// Holds nine string fields that describe a purchasable item; each property is a plain get and set
/// with no checks, so any field stays null until it is set.
/// </summary>
public class FPBuyBaiduItem{

	private string requestUrl;
	private string callbackUrl;
	private string payId;
	private string price;
	private string golds;
	private string icon;
	private string payCode;
	private string name;
	private string description;

	//===getter and setter ===
	public string RequestUrl{
		get{
			return this.requestUrl;
		}
		set{
			requestUrl = value;;
		}
	}
	public string CallbackUrl{
		get{
			return this.callbackUrl;
		}
		set{
			callbackUrl = value;;
		}
	}
	public string PayId{
		get{
			return this.payId;
		}
		set{
			payId = value;;
		}
	}
	public string Price{
		get{
			return this.price;
		}
		set{
			price = value;;
		}
	}

	public string Golds{
		get{
			return this.golds;
		}
		set{
			golds = value;;
		}
	}
	public string Icon{
		get{
			return this.icon;
		}
		set{
			icon = value;;
		}
	}
	public string PayCode{
		get{
			return this.payCode;
		}
		set{
			payCode = value;;
		}
	}
	public string Name{
		get{
			return this.name;
		}
		set{
			name = value;;
		}
	}
	public string Description{
		get{
			return this.description;
		}
		set{
			description = value;;
		}
	}

	override
	public string ToString()
	{
		// Writes all nine fields in declaration order into one bracketed line; string.Format
		// prints a null field as an empty string.
		return string.Format("[FPBuyBaiduItem: requestUrl={0}, callbackUrl={1}, payId={2}, price={3}, golds={4}, icon={5}, payCode={6}, name={7}, description={8}]",
			requestUrl,
		callbackUrl,
		payId,
		price,
		golds,
		icon,
		payCode,
		name,
		description);
	}

}
