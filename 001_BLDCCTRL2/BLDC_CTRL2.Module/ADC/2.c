		//过流保护：降低输出
		A	=	ISNESE_IN;
		ADC_Read();
		if (OCSubDutyBit && ADC_Val > OVERCURRENTADCVAL && SB_rpm > 0)	SB_rpm--;
