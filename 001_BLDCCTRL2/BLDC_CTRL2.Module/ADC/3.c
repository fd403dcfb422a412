		//过温保护
		A	=	TSNESE_IN;
		ADC_Read();
		if (OverTempBit && ADC_Val < OVERTEMPTAGE_ADCVAL)	FanProtectBit = 1;
